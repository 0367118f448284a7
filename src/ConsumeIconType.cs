using UnityEngine;

public enum ConsumeIconType
{
    /// <summary>
    /// Explicit values run 0 through 6 with no gaps; keep each unique.
    /// </summary>
    Refresh = 0,						// 天梯刷新
    ActivitiesSummon = 1,				// 活動召喚
    NormalSummon = 2,					// 普通召喚(召喚神殿)
    FriendshipSummon = 3,				// 友情召喚(獎勵大廳、獵魔者報酬、同盟副本)
    AngelEye = 4,						// 天使之眼
    DifficultMission = 5,				// 演習場(困難任務)
    InfiniteRaids = 6,					// 無限突襲
};
