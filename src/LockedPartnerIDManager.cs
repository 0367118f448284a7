/*
 * Rebuilds the locked partner ids from the LockedPartnerData rows on every read, and adds one
 * fixed id while the tutorial service's isLockSheamey flag is set.
 */
using System.Collections.Generic;
using System.Linq;

// 這個檔案必須手動更新
// 由伺服器設定的上鎖資料
// 是否有持有該 id 來判斷是否解鎖了
public class LockedPartnerIDManager
{
    public static List<long> LockedPartnerIDs
    {
        get
        {
            DataModule dataModule = TeldatiaModuleManager.dataModule;
            List<long> result = dataModule.LoadSourceData<LockedPartnerData>().Select(x => x.id).ToList();

            if( dataModule.tutorialService.isLockSheamey )
                result.Add( 2101000002 );

            return result;
        }
    }
}
