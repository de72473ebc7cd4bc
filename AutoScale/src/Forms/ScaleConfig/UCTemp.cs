/*
 * Base panel whose OnRefresh does nothing unless a derived panel overrides it.
 */
using System.Windows.Forms;
namespace AutoScale.Forms.ScaleConfig
{
    public class UCTemp : UserControl
    {
        public virtual void OnRefresh()
        {

        }

    }
}
