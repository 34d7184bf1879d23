/*
 * Wraps one formation family id and two counts, and exposes them as display text, a looked-up name
 * and one boolean per listed family id for data binding. The text properties recompute from the
 * current values on each read. Nothing here raises change notifications, so bound views do not
 * refresh when a setter runs.
 */
using Zennorio.Client.Models.Svc;

namespace App
{
    public class FormationInfo
    {
        private int familyId;

        public int FamilyId { get { return familyId; } set { familyId = value; } }

        private long quantity;

        public long Quantity { get { return this.quantity; } set { this.quantity = value; } }

        /// <summary>
        /// Formatted fresh on every read through NumberFormatter.FormatOrDefault, passing 0 and "0"
        /// as its further arguments. ReserveText does the same for Reserve.
        /// </summary>
        public string QuantityText { get { return NumberFormatter.FormatOrDefault(this.Quantity, 0, "0"); } }

        private long reserve;

        public long Reserve { get { return this.reserve; } set { this.reserve = value; } }

        public string ReserveText { get { return NumberFormatter.FormatOrDefault(this.Reserve, 0, "0"); } }

        private bool HasFamilyId(int id)
        {
            return (this.FamilyId == id);
        }

        public string FormationName
        {
            get
            {
                // When the lookup returns null, the fallback joins the literal with the id, so
                // family 999 reads "Unknown1999".
                string name = Zennorio.Client.Models.Svc.Formation.GetNameByFamilyId(this.FamilyId) ?? "Unknown1" + this.FamilyId.ToString();
                return name;
            }
        }

        /// <summary>
        /// Each IsFamily flag compares FamilyId to one distinct literal, so at most one of them is
        /// true for any instance.
        /// </summary>
        public bool IsFamily107 { get { return this.HasFamilyId(107); } }

        public bool IsFamily102 { get { return this.HasFamilyId(102); } }

        public bool IsFamily103 { get { return this.HasFamilyId(103); } }

        public bool IsFamily101 { get { return this.HasFamilyId(101); } }

        public bool IsFamily201 { get { return this.HasFamilyId(201); } }

        public bool IsFamily203 { get { return this.HasFamilyId(203); } }

        public bool IsFamily206 { get { return this.HasFamilyId(206); } }

        public bool IsFamily202 { get { return this.HasFamilyId(202); } }

        public bool IsFamily106 { get { return this.HasFamilyId(106); } }

        public bool IsFamily204 { get { return this.HasFamilyId(204); } }

        public bool IsFamily301 { get { return this.HasFamilyId(301); } }

        public bool IsFamily302 { get { return this.HasFamilyId(302); } }

        public bool IsFamily303 { get { return this.HasFamilyId(303); } }

        public bool IsFamily205 { get { return this.HasFamilyId(205); } }

        public bool IsFamily104 { get { return this.HasFamilyId(104); } }

        public bool IsFamily304 { get { return this.HasFamilyId(304); } }

        public bool IsFamily105 { get { return this.HasFamilyId(105); } }

        public bool IsFamily207 { get { return this.HasFamilyId(207); } }

        /// <summary>
        /// Returns false for every FamilyId, including ids that none of the flags above match.
        /// </summary>
        public bool IsUnknownFamily { get { return false; } }
    }
}
