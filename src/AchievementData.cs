/*
 * Serializable record of one achievement. The constructor sets its identifiers, texts, Target and
 * Value, while Progress, Completed, Reward and the sprite-loading fields stay at their defaults
 * until other code changes them.
 */
using UnityEngine;
using System;

[Serializable]
public class AchievementData
{
	public AchievementData(string _sku, string _name, string _desc, string _target, int _value)
	{
		Sku = _sku;
		Name = _name;
		Description = _desc;			
		Value = _value;
		Target = _target;
	}

	public string Sku;
	public string Name;
	public string Description;
	public string GooglePlayId;

	public int Reward = 0;

	public bool Completed = false;

	public string Target;
	public int Value;
	public int Progress;

	public Sprite Sprite;
	public bool LoadingSprite;
    public bool NewAchievement;
	
	public override string ToString()
	{
		return "ACHIEVEMENT(" + Sku + ", " + Name + ", " + Value + ")";
	}
}
