/*
 * Thirty-six orbs numbered 0 to 35, laid out as twelve consecutive groups of three sharing a name
 * prefix, such as BarbariansConquered, BarbariansRaiding and BarbariansServing at 0, 1 and 2.
 */
using System;

[Serializable]
public enum Orb
{
	BarbariansConquered,
	BarbariansRaiding,
	BarbariansServing,
	BossesFaradeus,
	BossesFernus,
	BossesOrb,
	StoryAliance,
	StoryBreak,
	StoryWar,
	GrueCaptured,
	GrueTamed,
	GrueWild,
	KingPlanning,
	KingAlone,
	KingFailed,
	CraftIronlice,
	CraftVoltWalkers,
	CraftPlants,
	NationsAngloria,
	NationsMesmer,
	NationsMotorland,
	OlegAdopted,
	OlegGeneral,
	OlegGriefing,
	FatherFleeing,
	FatherHiding,
	FatherSeeing,
	TeslaChild,
	TeslaFather,
	TeslaSolomon,
	TowerCastle,
	TowerRuin,
	TowerTower,
	CrownCooperate,
	CrownCrowned,
	CrownGlorious
}
