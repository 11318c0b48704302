/*
 * Popup answers, one for each of its Okay, Yes and No buttons.
 */
namespace DorbeLix.Settings
{
    public enum GenericAnswer
    {
        Okay,
        Yes,
        No
    }
}
