/*
 * Describes one selectable register model: code, display name, a MaxPluName value, a description,
 * and the default and allowed drivers.
 */
using System;
using System.Collections.Generic;

namespace CashRegisters.Classes.Case
{
    public class ModelCasa
    {
        public ModelCasa()
        {
            // Both constructors leave Descriere and DriverImplicit empty and create an empty
            // DriverList, so object initializers can fill them in afterwards.
            CodModel = String.Empty;
            DenumireModel = String.Empty;
            MaxPluName = -1;
            Descriere = "";
            DriverImplicit = "";
            DriverList = new List<String>();
        }

        public ModelCasa(String codModel, String denumireModel, int maxPluName = -1)
        {
            CodModel = codModel;
            DenumireModel = denumireModel;
            MaxPluName = maxPluName;
            Descriere = "";
            DriverImplicit = "";
            DriverList = new List<String>();
        }

        public string CodModel { get; set; }

        public string DenumireModel { get; set; }

        public int MaxPluName { get; set; }

        public string Descriere { get; set; }

        /// <summary>
        /// Neither constructor sets it, so it stays false unless assigned.
        /// </summary>
        public bool Enabled { get; set; }

        public string DriverImplicit { get; set; }

        public List<string> DriverList { get; set; }
    }
}
