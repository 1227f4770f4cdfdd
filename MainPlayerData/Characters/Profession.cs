/*
 * Nine character professions valued 1 to 9 in a byte, with no zero member; PersonalInfo's default
 * profession value 1 maps to Scout.
 */
namespace MainPlayerData.Characters
{
    /// <summary> Список профессий персонажей </summary>
    public enum Profession : byte
    {
        Scout       = 1,
        Roketeer    = 2,
        Liquidator  = 3,
        Demomen     = 4,
        Solder      = 5,
        Enginer     = 6,
        Doctor      = 7,
        Hunter      = 8,
        Saboteur    = 9,
    }
}
