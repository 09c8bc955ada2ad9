/*
 * Numbers each achievement from zero up to LAST_ACHIEV_ID at 24, followed by three control-mode
 * entries at 25 to 27.
 */
using UnityEngine;

public enum AchievementIDs
{  
	//Achievements
	FlyTo10,
	FlyTo50,
	FlyTo150,
	FlyTo300, // #3
	Fly3WithoutShooting, // #4
	Shoot100Ships,
	Shoot100Helis,
	/// <summary>
	/// Shoot1000Ships and Shoot1000Helis are pinned to 8 and 7, opposite their listing order, and
	/// numbering resumes at 9.
	/// </summary>
	Shoot1000Ships = 8, // #8
	Shoot1000Helis = 7, // #7
	Shoot50Aero = 9, // #9
	Shoot100Aero, // #10
	Fly2AreaWithoutRefuel,
	ShootAllObjects,
	Try3ControlModes,    
	
	Make10000Score,    
	Make100000Score,    
	Make500000Score,    
	Make1000000Score, // #17
	
	VisitCredits,    
	VisitNewsPage,    
	RateTheGame,    
	Tell3FriendsWithEMail,    
	UploadStatisticsInFacebook,// #22
	ResetAndRemakeAll, // #23
	
	LAST_ACHIEV_ID, // #24 doesn't present achievment
	
	// last is not in order
	ControlModeRetro, // #25
	ControlModeTilt, // #26
	ControlModeMove, // #27
}
