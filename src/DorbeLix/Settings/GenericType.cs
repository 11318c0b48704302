/*
 * Which popup buttons show: Okay alone, or Yes and No.
 */
namespace DorbeLix.Settings
{
    public enum GenericType
    {
        OkayOnly,
        YesAndNo
    }
}
