/*
 * Tests taking payments on a register entry whose files go to a temporary folder. PeCasa points
 * the register with class name Sam4sPrinter at that folder and selects it. Accepta answers dialogs
 * of a given form type on top of what Raspunde answers. The tests pay with vouchers and card above
 * the ceiling, which needs the CELE_Depasire_Plafon right, and with other payment methods, which
 * need the INCASARE right and give no fiscal receipt.
 */
using BaseLine.Classes;
using CashRegisters.Classes.Case;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.SelfService
{
    public partial class SelfServiceTests
    {
        /// <summary>Runs the action as Raspunde does, accepting as well each dialog of type T.</summary>
        private static List<string> Accepta<T>(Action actiune) where T : Form
        {
            // A second timer runs beside Raspunde's own; both tick on the UI thread while the
            // action pumps messages, as a modal dialog does.
            using (var timer = new Timer { Interval = 100 })
            {
                // Each visible dialog of type T is confirmed with its accept button and its
                // defaults.
                timer.Tick += (s, e) => { foreach (var d in Application.OpenForms.OfType<T>().Where(d => d.Visible).ToList()) d.AcceptButton.PerformClick(); };
                timer.Start();
                return Raspunde(actiune);
            }
        }

        /// <summary>The sale on a SAM4S register writing into a fresh folder; gives the folder.</summary>
        private static void PeCasa(Action<string> job)
        {
            // A fresh folder per call, so the bon.txt read afterwards can only come from this job.
            string cale = Directory.CreateDirectory("/tmp/marketline_ss_" + Guid.NewGuid().ToString("N")).FullName, casa = Setari.CasaMarcat;
            var sam4s = BaseCashRegister.CashRegisters.First(c => c.ClassName == "Sam4sPrinter");
            // The register object found here gets the folder as its Cale; only Setari.CasaMarcat
            // is put back afterwards.
            sam4s.Cale = cale;
            Setari.CasaMarcat = sam4s.Nume;
            try { job(cale); }
            finally { Setari.CasaMarcat = casa; }
        }

        [Fact]
        public void TakesMealVouchersAndCardAboveTheCeilingOnlyWithItsRight()
        {
            var tichete = globalShare.ValoriTichete;
            globalShare.ValoriTichete = new List<decimal> { 3m };
            // The ceiling is 5 while the receipt will total 10, two A1 at 5 each.
            ConfigGlobal.plafon_bf = 5m;
            try
            {
                PeCasa(cale => PeEcran(f =>
                {
                    Scaneaza(f, "5941234567890");
                    Scaneaza(f, "5941234567890");
                    int id = Convert.ToInt32(Valoare("SELECT max(id_comanda) FROM comenzi_detalii"));
                    Apasa(f, "vistaButton_Incasare_Click");
                    var grid = Camp<DataGridView>(f, "extendedDataGridView_Incasari");
                    // rand maps a payment mode to its grid row through the bound row's trimmed
                    // mod_plata value.
                    Func<string, int> rand = mod => grid.Rows.Cast<DataGridViewRow>().First(r => ((DataRowView)r.DataBoundItem)["mod_plata"].ToString().Trim() == mod).Index;
                    int colMod = Camp<DataGridViewColumn>(f, "Column_ModPlata").Index, colVal = Camp<DataGridViewColumn>(f, "Column_Valoare").Index;
                    grid.CurrentCell = grid[colMod, rand("BONURI")]; // the operator clicks the vouchers: one of 3.00, the rest stays cash
                    // The cell click is invoked directly with a voucher-row cell argument, and
                    // Accepta confirms the voucher dialog that opens.
                    Accepta<global::BaseLine.Forms.Form_AlegeTichete>(() => f.GetType().GetMethod("extendedDataGridView_Incasari_CellClick", Toate).Invoke(f, new object[] { null, new DataGridViewCellEventArgs(colMod, rand("BONURI")) }));
                    grid[colVal, rand("CARD")].Value = grid[colVal, rand("NUMERAR")].Value; // and types the rest as card

                    Assert.Equal(new[] { "Nu aveti drepturi suficiente pentru aceasta operatie." }, Apasa(f, "vistaButton_AcceptIncasare_Click")); // 10 lei above the ceiling of 5
                    // A refused payment leaves the receipt open in state D.
                    Assert.Equal("D", Valoare("SELECT stare_comanda FROM comenzi WHERE id=@p0", id).ToString().Trim());
                    _db.Execute("INSERT INTO ospatari_drepturi (cod_ospatar, drept) VALUES (1, 'CELE_Depasire_Plafon')");
                    Assert.Empty(Apasa(f, "vistaButton_AcceptIncasare_Click"));
                    Apasa(f, "vistaButton_TiparesteBon_Click");

                    Assert.Equal("I", Valoare("SELECT stare_comanda FROM comenzi WHERE id=@p0", id).ToString().Trim());
                    // Card is total minus vouchers: 10 - 3 = 7.
                    decimal card = (decimal)Valoare("SELECT total FROM comenzi WHERE id=@p0", id) - 3m;
                    Assert.Equal("1 tichete x 3.00", Valoare("SELECT explicatie FROM comenzi_incasari WHERE mod_plata='BONURI' AND valoare=3 AND id_comanda=@p0", id));
                    Assert.Equal(card, Valoare("SELECT sum(valoare) FROM comenzi_incasari WHERE mod_plata='CARD' AND id_comanda=@p0", id));
                    // Amounts appear in hundredths: 3 gives 300 and the card's 7 gives 700.
                    Assert.Equal("P^1^300\nP^3^" + (card * 100).ToString("0"), string.Join("\n", File.ReadAllLines(Path.Combine(cale, "bon.txt")).Where(l => l.StartsWith("P^")))); // vouchers and card, each by its register index
                }));
            }
            finally { globalShare.ValoriTichete = tichete; ConfigGlobal.plafon_bf = 0; _db.Execute("DELETE FROM ospatari_drepturi WHERE drept='CELE_Depasire_Plafon'"); }
        }

        [Fact]
        public void TakesOtherPaymentMethodsOnlyWithTheRightAndPrintsNoFiscalReceipt()
        {
            try
            {
                PeEcran(f =>
                {
                    Scaneaza(f, "5941234567890");
                    int id = Convert.ToInt32(Valoare("SELECT max(id_comanda) FROM comenzi_detalii"));
                    Apasa(f, "vistaButton_Incasare_Click");
                    // Other payment methods are refused without the INCASARE right.
                    Assert.Equal(new[] { "Nu aveti drepturi suficiente pentru aceasta operatie." }, Apasa(f, "vistaButton_AlteMijloaceDeIncasare_Click"));
                    _db.Execute("INSERT INTO ospatari_drepturi (cod_ospatar, drept) VALUES (1, 'INCASARE')");
                    Assert.Empty(Apasa(f, "vistaButton_AlteMijloaceDeIncasare_Click"));
                    Assert.Empty(Apasa(f, "vistaButton_AcceptIncasare_Click"));
                    // The whole total is recorded under ALTE_MODALITATI.
                    Assert.Equal(Valoare("SELECT total FROM comenzi WHERE id=@p0", id), Valoare("SELECT sum(valoare) FROM comenzi_incasari WHERE mod_plata='ALTE_MODALITATI' AND id_comanda=@p0", id));
                    // State M and document type NA mark a receipt paid by other methods.
                    Assert.Equal("M NA", Valoare("SELECT stare_comanda||' '||tip_doc FROM comenzi WHERE id=@p0", id).ToString().Trim());
                    // Printing the fiscal receipt is then refused with a message that begins this
                    // way.
                    Assert.StartsWith("Bonul a fost incasata prin alte modalitati de plata.", Assert.Single(Apasa(f, "vistaButton_TiparesteBon_Click")));
                });
            }
            finally { _db.Execute("DELETE FROM ospatari_drepturi WHERE drept='INCASARE'"); }
        }
    }
}
