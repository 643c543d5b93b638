/// <summary>
/// Two small game enums: a rotation mode and five upgradeable skills.
/// </summary>
public enum RotationState { Def, Pad }

public enum UpgradeSkills { Damage, Armour, Speed, FireRate, Mobility }
