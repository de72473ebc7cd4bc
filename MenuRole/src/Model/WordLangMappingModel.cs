/*
 * Links one control on a named form to the word code used to translate it.
 */
using System.Windows.Forms;

namespace MenuRole.Model
{
    public class WordLangMappingModel
    {
        public string FormName { get; set; }
        public string ControlName { get; set; }
        public string WordCode { get; set; }
    }
}
