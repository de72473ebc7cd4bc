/*
 * Plain data holder linking a user number to a fingerprint ID, its template string and notes.
 */
using System.Windows.Forms;

namespace MenuRole.Model
{
    public class UserFingerModel
    {
        public int ID { get; set; }
        public string UserNo { get; set; }
        public int FingerFPID { get; set; }
        public string FingerTemplate { get; set; }
        public string Notes { get; set; }
    }
}
