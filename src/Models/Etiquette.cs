/*
 * Holds one label record as plain settable properties: audit fields, links by id to a barcode and
 * to buying and selling companies, identifier and display settings, print, export and encoding
 * state, and code strings such as datamatrix and EPC.
 */
using System;

namespace EncodingTags.Models
{
    internal class Etiquette
    {
        public int id { get; set; }
        public DateTime created_at { get; set; }
        public DateTime? updated_at { get; set; }
        public int created_by { get; set; }
        public int? updated_by { get; set; }
        public int? deleted_by { get; set; }
        public DateTime? deleted_at { get; set; }
        public int? barcode_id { get; set; }
        public int? entreprise_achat_id { get; set; }
        public int? entreprise_vente_id { get; set; }
        public int? code_GIAI { get; set; }
        public int? identifiant_type { get; set; }
        public string identifiant { get; set; }
        public string kit_number { get; set; }
        public int display_logo { get; set; }
        public int? display_identifiant { get; set; }
        public string print_at { get; set; }
        public string export_at { get; set; }
        public int? print_state { get; set; }
        public int? encoding_state { get; set; }
        public string identifiant_etiquette { get; set; }
        public string datamatrix { get; set; }
        public string epc { get; set; }
        public bool is_gs1 { get; set; }
        public string print_number { get; set; }
        public string PrintOrExport { get; set; }
        public string code_libre_header { get; set; }
        /// <summary>
        /// Can carry the full buying company object alongside entreprise_achat_id, and nothing in
        /// this class keeps the two in step.
        /// </summary>
        public Entreprise entreprise_achat { get; set; }
        public string allDatamatrixCode { get; set; }
    }
}
