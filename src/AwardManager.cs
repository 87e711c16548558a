/*
 * Records awards as boolean flags in GameSave under the key "award_" plus the enum name.
 * ReceiveAward sets the flag and also leaves that type in the static newAward.
 */
using UnityEngine;

public class AwardManager : MonoBehaviour
{
    public enum Type
    {
        None,
        CoockieMan,
        Dragon,
        Egipet,
        Elephant,
    }

    public static Type newAward = Type.None;

    public static bool HasAward(Type type)
    {
        return GameSave.GetData(ToStr(type), false);
    }

    /// <summary>
    /// Builds the same key as ToStr, so HasAward("Dragon") and HasAward(Type.Dragon) read one flag.
    /// </summary>
    public static bool HasAward(string strType)
    {
        return GameSave.GetData("award_" + strType, false);
    }

    public static void ReceiveAward(Type type)
    {
        GameSave.SetData(ToStr(type), true);
        newAward = type;
    }

    public static string ToStr(Type type)
    {
        return "award_" + type.ToString();
    }

    public static string[] typeItems
    {
        get
        {
            return System.Enum.GetNames(typeof(Type));
        }
    }
}
