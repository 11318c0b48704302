/*
 * Short sound effects by name; NotSet, the first, is the default.
 */
namespace DorbeLix.Managers
{
    public enum AudioSoundFx
    {
        NotSet,
        MenuClick,
        MenuBack,
        CountdownOngoing,
        CountdownEnd,
        Gantry
    }
}
