/*
 * Lists the kinds of achievement check, from score and level to page visits, uploads and a full
 * reset.
 */
using UnityEngine;

public enum AchievementCheck
{
	CheckScore,
	CheckLevel,
	CheckShipCounts,
	CheckHeliCounts,
	CheckAeroCount,
	CheckAllObjects,
	CheckVisitCredits,
	CheckVisitNews,
	CheckVisitRate,
	CheckFacebookUpload,
	CheckMailFriend,
	CheckControlModes,
	CheckFly2AreaWithoutRefuel,
	CheckFly3AreaWithoutShoot,
	CheckResetAll,
}
