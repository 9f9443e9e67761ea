using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace BaseLine.Classes
{
    /// <summary>
    /// The electronic scale by the cash desk. A plain stand-in for the device: the weight on the scale, in kg, is the
    /// text of the file the setting CantarFisier names (stubs/Scale/cantar.sh puts a weight on it); no port is driven.
    /// </summary>
    public class CantarElectronic
    {
        Timer timer;

        public event EventHandler WeightChanged;

        public bool IsConfigValid => Properties.Settings.Default.CantarFisier != "" && File.Exists(Properties.Settings.Default.CantarFisier);

        /// <summary>"0001" for a scale that sends its weight continuously.</summary>
        public string CommunicationProtocol => Properties.Settings.Default.CantarProtocol;

        /// <summary>The last weight the continuous read got.</summary>
        public decimal CurrentWeight { get; private set; }

        /// <summary>The weight on the scale, or valoareImplicita when it cannot be read.</summary>
        public decimal ReadWeight(decimal valoareImplicita)
        {
            try
            {
                return decimal.Parse(File.ReadAllText(Properties.Settings.Default.CantarFisier).Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return valoareImplicita;
            }
        }

        /// <summary>Reads the weight several times a second and raises WeightChanged when it changes.</summary>
        public bool StartContinuousRead()
        {
            if (!IsConfigValid)
                return false;
            StopContinuousRead();
            decimal? ultimaGreutate = null;
            timer = new Timer(stare =>
            {
                decimal greutate = ReadWeight(CurrentWeight);
                if (greutate == ultimaGreutate)
                    return;
                ultimaGreutate = CurrentWeight = greutate;
                WeightChanged?.Invoke(this, EventArgs.Empty);
            }, null, 0, 300);
            return true;
        }

        public void StopContinuousRead()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
