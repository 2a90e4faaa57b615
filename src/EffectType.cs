/// <summary>
/// Effect kinds; each name also forms its prefab path under Effect/.
/// </summary>
public enum EffectType { wealthEffect, dropItem, captured, lucky }
