using BaseLine.Classes.SAGA;
using ControlLibrary2015;
using System.Collections.Generic;
using System.Drawing;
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

        // What the sales screens do and how they show the articles.
        public static ArticoleViewMode sell_view_mode = ArticoleViewMode.ButtonView;
        public static ModSortareArticole mod_sortare_articole = ModSortareArticole.Prioritate;
        /// <summary>The column of the articles a scanned or typed text is looked up in: cod_bare, cod, cod_plu, denumire or client.</summary>
        public static string default_search_field = "cod_bare";
        public static int default_sell_type = 0;
        public static bool BonuriNelimitate = false;
        public static bool allow_negative_stock = true;
        public static bool show_negative_stock = true;
        public static bool afiseaza_doar_ultima_gestiune = false;
        public static bool show_gestiune = false;
        public static bool sell_product_after_select = true;
        public static bool cumuleaza_articole_vanzare = true;
        public static bool cumuleaza_articole_bon = true;
        public static bool cumuleaza_articole_nota = true;
        public static bool leave_table_after_valid_order = false;
        public static bool print_receipt_after_cashin = false;
        public static bool close_sale_after_finish = true;
        public static bool include_metoda_incasare = false;
        /// <summary>The amount above which a receipt needs the right CELE_Depasire_Plafon; 0: no ceiling.</summary>
        public static decimal plafon_bf = 0;
        public static string text_supl_factura = "";
        public static string ImprimantaImplicitaFacturaCustom = "";
        public static string ImprimantaImplicitaNotaPlata = "";
        public static SetariButon SetariGeneraleArticol = new SetariButon(new Size(120, 80), Color.WhiteSmoke);
        public static SetariButon SetariGeneraleGrupa = new SetariButon(new Size(120, 60), Color.LightSteelBlue);
        public static SetariButon SetariGeneralePagina = new SetariButon(new Size(50, 40), Color.Gainsboro);

        /// <summary>The name of the search column as the search box shows it.</summary>
        public static string DefaultSearchFieldDescription
        {
            get
            {
                switch (default_search_field)
                {
                    case "cod": return "cod articol";
                    case "cod_plu": return "cod plu";
                    case "denumire": return "denumire";
                    case "client": return "card client";
                    default: return "cod bare";
                }
            }
        }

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
            plafon_bf = setari.PlafonBF;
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

    /// <summary>How the sales screens show the articles: as buttons or as a list.</summary>
    public enum ArticoleViewMode
    {
        ButtonView,
        ListView
    }

    public enum ModSortareArticole
    {
        Prioritate,
        AlfabeticDupaDenumire
    }

    /// <summary>The look of the sales screens' article, group and page buttons.</summary>
    public class SetariButon
    {
        public SetariButon(Size size, Color buttonColor)
        {
            Size = size;
            ButtonColor = buttonColor;
        }

        public Size Size { get; set; }
        public Font Font { get; set; } = new Font("Arial", 9, FontStyle.Bold);
        public Color ButtonColor { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
    }

    /// <summary>The configuration of the hotel module.</summary>
    public static class ConfigCazare
    {
        public static string SerieFacturi = "";
    }
}
