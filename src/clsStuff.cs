/*
 * Exposes a ConnectionError property whose getter always returns null and whose setter discards
 * any value.
 */
using System.Windows.Forms;
using Easychart.Finance;
using Easychart.Finance.Win;
using Easychart.Finance.DataProvider;



namespace SolnoRex
{
    public class clsStuff
    {
        public clsStuff()
        {
        }
        public string ConnectionError
        {
            get { return null; }
            set { }
        }
    }
}
