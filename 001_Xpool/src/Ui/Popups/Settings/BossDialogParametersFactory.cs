/*
 * Zenject factory that looks up boss dialog parameters by district, dialog type and boss type.
 */
using System.Linq;
using Infra.Controllers.Core;
using Zenject;

namespace XPool.UI.Popups.Settings {
    public class BossDialogParametersFactory :
        PlaceholderFactory<int, BossDialogType, BossType, BossDialogParameters> {
        private readonly BossDialogSettings _bossDialogSettings;

        public BossDialogParametersFactory(BossDialogSettings bossDialogSettings) {
            _bossDialogSettings = bossDialogSettings;
        }

        public override BossDialogParameters Create(int districtId, BossDialogType popupType, BossType bossType) {
            // All three keys must match. If several entries match, the first in the list wins. If
            // none match, FirstOrDefault returns the default value instead of throwing.
            return _bossDialogSettings.PopupSettings.FirstOrDefault(s => s.DistrictId == districtId &&
                                                                         s.PopupType == popupType &&
                                                                         s.BossType == bossType);
        }
    }
}
