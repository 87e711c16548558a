/*
 * Turns game events into clip names and plays them through Sounds; each public method builds a
 * name and hands it to Play, which does nothing while no Sounds instance exists.
 */
using UnityEngine;

/// <summary>
/// The game's sound effects, played by clip name through Sounds.
/// </summary>
public static class GameSfx
{
	static void Play(string clipName)
	{
		if (Sounds.inst) Sounds.inst.Play(clipName);
	}

	public static void StepInc()
	{
		Play("step_inc");
	}

	public static void SpillField()
	{
		Play("spill_field");
	}

	public static void GetStar()
	{
		Play("get_star");
	}

	public static void PyramidPart()
	{
		Play("pyramid_part");
	}

	public static void RopeSqueak()
	{
		Play("rope_squeak");
	}

	public static void TotemStep()
	{
		Play("totem_step");
	}

	public static void UseItem(ItemManager.ItemType type)
	{
		// The clip name comes from the item type in lower case, so Broom plays "use_broom".
		Play("use_" + type.ToString().ToLower());
	}

	public static void GirlAnim(string anim)
	{
		Play("girl_" + anim);
	}

	public static void GrandmotherAnim(string anim)
	{
		Play("grandmother_" + anim);
	}
}
