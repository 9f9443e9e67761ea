/*
 * Gives every ToolStripMenuItemEx of the main menu, at any depth, the image its SVGImage draws,
 * and shows a warning when the CrystalDecisions assembly cannot be loaded. ConfigureMButtons needs
 * MainForm and its MainMenuStrip to be set first.
 */
using BaseLine.Classes.Drepturi;
using ControlLibrary2015.Forms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Classes
{
    public static partial class globalShare
    {
        /// <summary>Draws the SVG icon of each item of the main window's menu.</summary>
        public static void ConfigureMButtons()
        {
            ConfigureMButtons(MainForm.MainMenuStrip.Items);
        }

        static void ConfigureMButtons(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripMenuItemEx itemEx)
                {
                    // When the SVG draws no image, the item keeps the image it already had.
                    itemEx.Image = itemEx.SVGImage.Image ?? itemEx.Image;
                    // Only ToolStripMenuItemEx items are descended into, so the submenus of any
                    // other kind of item are left as they are.
                    ConfigureMButtons(itemEx.DropDownItems);
                }
            }
        }

        /// <summary>Tells the user when the reports' runtime (Crystal Reports) is missing.</summary>
        public static void CheckCrystalReports()
        {
            try
            {
                // Any exception from loading the assembly by name counts as the runtime being
                // missing.
                System.Reflection.Assembly.Load("CrystalDecisions");
            }
            catch (Exception)
            {
                MessageBoxEx.Show("Componenta Crystal Reports nu este instalata: rapoartele nu vor putea fi tiparite.", SystemIcons.Warning);
            }
        }
    }
}
