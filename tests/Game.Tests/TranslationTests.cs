/*
 * Checks that labels are translated from the language saved in the preferences and that a cursor
 * beside a label follows its length. Broadcasting applyChange on the panel makes each label on it
 * read the language again.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TranslationTests : SceneTest
{
    [Fact]
    public void A_label_reads_the_saved_language_and_a_change_retranslates_it_and_moves_its_cursor()
    {
        PlayerPrefs.SetString("CurrentTranslation", "French");
        new GameObject("GameManager").AddComponent<TranslationManager>();
        var menu = new GameObject("Menu Panel");
        var cursor = new GameObject("Cursor").AddComponent<RectTransform>();
        cursor.sizeDelta = new Vector2(20, 20);
        var label = new GameObject("Play Text");
        label.AddComponent<RectTransform>().parent = menu.transform;
        var text = label.AddComponent<Text>();
        label.AddComponent<GetTranslationByKey>().key = "Play";
        label.AddComponent<SetCursorPositionFromString>().cursor = cursor.gameObject;
        var other = new GameObject("Continue").AddComponent<Text>();
        other.gameObject.AddComponent<GetTranslationByKey>().key = "ClickToContinue";
        other.transform.parent = menu.transform;
        Host.Frame();
        Assert.Equal(("Jouer", "Cliquez pour continuer"), (text.text, other.text));
        // The cursor sits at minus half the text width, at 7 per character, less 10. "Jouer" has 5
        // characters, giving -17.5 - 10 = -27.5.
        Assert.Equal(-5 * 7 / 2f - 10, cursor.localPosition.x);
        PlayerPrefs.SetString("CurrentTranslation", "Klingon");
        menu.BroadcastMessage("applyChange");
        // An unknown language yields the English texts here, and the 4-character "Play" moves the
        // cursor to -24.
        Assert.Equal(("Play", "Click to continue"), (text.text, other.text));
        Assert.Equal(-4 * 7 / 2f - 10, cursor.localPosition.x);
    }
}
