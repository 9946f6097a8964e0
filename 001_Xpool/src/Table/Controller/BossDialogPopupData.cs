/*
 * Carries a table result for a boss dialog popup in a single settable property with no logic.
 */
namespace XPool.Table.Controller
{
    public class BossDialogPopupData
    {
        public TableResultEnum TableResult { get; set; }
    }
}
