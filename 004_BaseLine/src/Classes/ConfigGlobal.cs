using BaseLine.Classes.SAGA;
using ControlLibrary2015;
using System.Collections.Generic;
using System.IO;

namespace BaseLine.Classes
{
    /// <summary>
    /// The program's configuration: the company in SAGA and what the sales and their transfer to it use.
    /// </summary>
    public static class ConfigGlobal
    {
        public static string cod_gestiune_implicita = "";
        public static string denumire_gestiune_implicita = "";
        public static string serieFacturi = "";
        public static string serieBonuri = "";
        public static string cont_protocol = "";
        /// <summary>The SAGA client each payment method is invoiced to; "implicit" for the rest.</summary>
        public static Dictionary<string, ClientTransfer> clientiModalitatiPlata = new Dictionary<string, ClientTransfer> { ["implicit"] = new ClientTransfer() };

        /// <summary>
        /// Reads the configuration and the company in SAGA (globalShare.firmaSaga); false while the company's
        /// folder is not set or its data cannot be read.
        /// </summary>
        public static bool Load()
        {
            var setari = Properties.Settings.Default;
            if (setari.CaleFirmaSaga.Trim() == string.Empty || !Directory.Exists(setari.CaleFirmaSaga))
                return false;

            var firma = new FirmaSaga(setari.CaleFirmaSaga);
            if (!firma.CitesteDateFirma().Success)
                return false;
            globalShare.firmaSaga = firma;

            cod_gestiune_implicita = setari.CodGestiuneImplicita;
            denumire_gestiune_implicita = setari.DenumireGestiuneImplicita;
            serieFacturi = setari.SerieFacturi;
            serieBonuri = setari.SerieBonuri;
            cont_protocol = setari.ContProtocol;
            ConfigCazare.SerieFacturi = setari.SerieFacturiCazare;

            clientiModalitatiPlata = new Dictionary<string, ClientTransfer> { ["implicit"] = firma.GetClient(setari.ClientImplicit) ?? new ClientTransfer() };
            foreach (var modalitatePlata in globalShare.CasaMarcat.BindingListModalitatiPlata)
            {
                ClientTransfer client = modalitatePlata.ClientImplicit.IsNullOrEmpty() ? null : firma.GetClient(modalitatePlata.ClientImplicit);
                if (client != null)
                    clientiModalitatiPlata[modalitatePlata.Denumire] = client;
            }
            return true;
        }
    }

    /// <summary>The configuration of the hotel module.</summary>
    public static class ConfigCazare
    {
        public static string SerieFacturi = "";
    }
}
