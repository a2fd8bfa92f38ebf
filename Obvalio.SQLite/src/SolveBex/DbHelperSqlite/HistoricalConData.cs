/*
 * Declares the row shape of the HistoricalConData table: a sample name as key, a TVOC value, one
 * double per named compound, and two timestamps. The class holds data only. Its attributes carry
 * the table and key mapping for whatever mapper reads DataAnnotations.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
 

namespace SolveBex.DbHelperSqlite
{
    /// <summary>
    /// The Table attribute fixes the table name, so renaming the class does not rename the table.
    /// </summary>
    [Table("HistoricalConData")]
    public class HistoricalConData
    {
        /// <summary>
        /// SampleName is the key, so each sample name identifies a single row and must be unique
        /// within the table.
        /// </summary>
        [Key]
        public string SampleName { get; set; }
        /// <summary>
        /// Every measurement is a non-nullable double, so a value that was never set reads as 0 and
        /// cannot be told apart from a recorded zero.
        /// </summary>
        public double TVOC { get; set; }

        public double Ethylene { get; set; }

        public double Acethylene { get; set; }

        public double Ethane { get; set; }

        public double Propene { get; set; }

        public double Propane { get; set; }

        public double Isobutane { get; set; }

        public double Butene_1 { get; set; }

        public double Butane_n { get; set; }

        public double Trans_2_Butene { get; set; }

        public double Cis_2_Butene { get; set; }

        public double Isopentane { get; set; }

        public double Pentene_1 { get; set; }

        public double Pentane_n { get; set; }

        public double Isoprene { get; set; }

        public double Trans_2_Pentene { get; set; }

        public double Cis_2_Pentene { get; set; }

        /// <summary>
        /// No Column attribute overrides any property, so each property name also serves as its
        /// column name, and renaming one such as Butane_2_2_dimethyl changes the column it maps to.
        /// </summary>
        public double Butane_2_2_dimethyl { get; set; }

        public double Butane_2_3_dimethyl { get; set; }

        public double Cyclopentane { get; set; }

        public double Pentane_2_methyl { get; set; }

        public double Pentane_3_methyl { get; set; }

        public double Hexene_1 { get; set; }

        public double hexane_n { get; set; }

        public double Pentane_2_4_dimethyl { get; set; }

        public double Methylcyclopentane { get; set; }

        public double Benzene { get; set; }

        public double Cyclohexane { get; set; }

        public double Methylhexane_2 { get; set; }

        public double Pentane_2_3_dimethyl { get; set; }

        public double Hexane_3_methyl { get; set; }

        public double Pentane_2_2_4_trimethyl { get; set; }

        public double n_Heptane { get; set; }

        public double Cyclohexane_methyl { get; set; }

        public double Pentane_2_3_4_trimethyl { get; set; }

        public double Toluene { get; set; }

        public double Heptane_2_methyl { get; set; }

        public double Heptane_3_methyl { get; set; }

        public double Octane { get; set; }

        public double Ethylbenzene { get; set; }

        public double m_Xylene { get; set; }

        public double p_Xylene { get; set; }

        public double Styrene { get; set; }

        public double o_Xylene { get; set; }

        public double Nonane { get; set; }

        public double Isopropylbenzene { get; set; }

        public double Benzene_propyl { get; set; }

        public double m_Ethyltoluene { get; set; }

        public double p_Ethyltoluene { get; set; }

        public double Benzene_1_3_5_trimethyl { get; set; }

        public double o_Ethyltoluene { get; set; }

        public double n_Decane { get; set; }

        public double Benzene_1_2_4_trimethyl { get; set; }

        public double Benzene_1_2_3_trimethyl { get; set; }

        public double m_diethylbenzene { get; set; }

        public double p_diethylbenzene { get; set; }

        public double n_Undecane { get; set; }

        public double Dodecane { get; set; }

        /// <summary>
        /// Both timestamps are non-nullable, so an unset one holds DateTime.MinValue; nothing here
        /// ties InjectionTime and Time to each other.
        /// </summary>
        public DateTime InjectionTime { get; set; }

        public DateTime Time { get; set; }

    }
}
