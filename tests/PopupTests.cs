/*
 * Opens the generic popup with a host command and checks its canvas, message text and animation
 * flag. Pressing a button prints the answer and a click sound and hides the popup. The popup type
 * decides which buttons are active.
 */
using DorbeLix.UI.Popups;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests : GameTest
{
    [Fact]
    public void PopupShowsItsTextsAndPassesThePressedAnswer()
    {
        // The 0.3 s wait lets the opening animation finish, as isAnimationComplete confirms.
        Run("popup yesno", "wait 0.3");
        Assert.True(Get<Canvas>("Popup").enabled);
        Assert.True(Get<GenericPopup>("Popup").isAnimationComplete);
        Assert.Equal("Message", Get<Text>("Message").text);
        string answer = Run("click No");
        Assert.Contains("Popup answer: No", answer);
        Assert.Contains("Audio: menu-click", answer);
        Assert.False(Get<Canvas>("Popup").enabled);
    }

    [Fact]
    public void PopupTypeSetsTheButtons()
    {
        Run("popup okay");
        Assert.True(Engine.Find("Okay").activeSelf);
        Assert.False(Engine.Find("Yes").activeSelf || Engine.Find("No").activeSelf);
        // Answering Okay closes the popup, and a yes/no popup opened next must hide Okay again.
        Run("click Okay", "popup yesno");
        Assert.False(Engine.Find("Okay").activeSelf);
        Assert.True(Engine.Find("Yes").activeSelf && Engine.Find("No").activeSelf);
    }
}
