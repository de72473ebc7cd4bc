/*
 * Checks and updates material barcode rows in the LineInventory database on the linked server
 * Tanks. CheckRubberScaleBarcode counts matching rows and can add usage and expiry filters.
 * UpdateRubberScaleBarcode marks the matching rows as used through OpenQuery. Both build their SQL
 * as text with single quotes doubled and send it through the DB instance created by the
 * constructor.
 */
using System;
using System.Linq;
using System.Text;
using dbHelper;
using ControllerModel;
using System.Data;

namespace ControllerDAL
{
    public class MaterialBarcode
    {
        private DB dbo;
        public MaterialBarcode()
        {
            dbo = new DB();
        }
        public MaterialBarcode(string connectionString)
        {
            dbo = new DB(connectionString);
        }
        /// <summary>
        /// Returns true when at least one row matches both barcode and material number. The extra
        /// filters apply only when Checks has exactly four entries. Checks[1] equal to "Y" requires
        /// BeUsed=0. Checks[0] equal to "Y" requires the expiration day to be later than today: an
        /// expiry tomorrow gives datediff -1 and passes, while an expiry today gives 0 and is
        /// excluded. A null Barcode formats as an empty string.
        /// </summary>
        public bool CheckRubberScaleBarcode(string Barcode, string MaterialNo, string[] Checks)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                string linkedServerPath = "Tanks." ;
                sb.AppendLine(string.Format(@"  select count(1) from {0}[LineInventory].[dbo].[t_BAS_MaterialBarcode] ",linkedServerPath));
                sb.AppendLine(string.Format(@"  where [Barcode]='{0}' ", Barcode?.Replace("'", "''")));
                sb.AppendLine(string.Format(@"  and [MaterialNo]='{0}' ", MaterialNo?.Replace("'", "''")));
                if (Checks.Count() == 4)
                {
                    if (Checks[1] =="Y")
                    {
                        sb.AppendLine(@"  and [BeUsed]=0 ");
                    }
                    if (Checks[0]=="Y")
                    {
                        sb.AppendLine(@"  and datediff(day,[ExpirationDate],GETDATE())<0 ");
                    }
                }
                int iResult = (int)dbo.ExecuteScalar(sb.ToString());
                if (iResult>0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// The update runs inside OpenQuery, so each value sits in a literal nested in another
        /// literal, and every quote is doubled twice. A'1 becomes A''''1, the outer literal reads
        /// it as A''1 and the inner query as A'1. Returns true when ExecuteNonQuery reports a
        /// positive count.
        /// </summary>
        public bool UpdateRubberScaleBarcode(string Barcode, string MaterialNo)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(" update  OpenQuery(Tanks, ");
                sb.AppendLine(" 'select BeUsed from [LineInventory].[dbo].[t_BAS_MaterialBarcode] ");
                sb.Append(string.Format(" where Barcode=''{0}''  ", Barcode?.Replace("'", "''''")));
                sb.Append(string.Format(" and [MaterialNo]=''{0}'' ') ", MaterialNo?.Replace("'", "''''")));
                sb.AppendLine(@" set BeUsed=1 ");

                int iResult = dbo.ExecuteNonQuery(sb.ToString());
                if (iResult>0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetRubberBarcode(string MaterialNo )
        {
            StringBuilder sb = new StringBuilder();
            return dbo.ExecuteDataTable(sb.ToString());
        }
    }
}
