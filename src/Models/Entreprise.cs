/*
 * Holds one company record as plain settable properties: audit fields for creation, update,
 * restore and deletion, address and registration codes, client and supplier text, and two contact
 * slots. ToString returns only the name.
 */
using System;

namespace EncodingTags.Models
{
    internal class Entreprise
    {
        public int id { get; set; }
        public DateTime created_at { get; set; }
        public DateTime? updated_at { get; set; }
        public DateTime? restored_at { get; set; }
        /// <summary>
        /// created_by and created_at are non-nullable, so an unset object reports 0 and
        /// DateTime.MinValue rather than null; the other audit fields are nullable and stay null
        /// until set.
        /// </summary>
        public int created_by { get; set; }
        public int? updated_by { get; set; }
        public int? restored_by { get; set; }
        public int? deleted_by { get; set; }
        public DateTime? deleted_at { get; set; }
        public string name { get; set; }
        public String address { get; set; }
        public string address_complement { get; set; }
        public string postal_code { get; set; }
        public string city { get; set; }
        public string reference { get; set; }
        public string siren_code { get; set; }
        public string siren_key { get; set; }
        public string naf_code { get; set; }
        public int? gs1_code { get; set; }
        public string free_code { get; set; }
        public string logiciel_client { get; set; }
        public string etiquette_client { get; set; }
        public string fournisseur { get; set; }
        public string interlocuteur_1 { get; set; }
        public string email_1 { get; set; }
        public string phone_1 { get; set; }
        public string interlocuteur_2 { get; set; }
        public string email_2 { get; set; }
        public string phone_2 { get; set; }

        public override string ToString()
        {
            // Returns name as is, so an Entreprise with no name set formats as null.
            return this.name ;
        }
    }
}
