using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FeedbackTests : SceneTest
{
    readonly GameObject[] steps = new GameObject[3];
    readonly SendFeedback sf;
    readonly Text status, label;
    readonly Button next;

    static T Ui<T>(string name, GameObject parent) where T : Component
    {
        var c = new GameObject(name).AddComponent<T>();
        c.transform.parent = parent.transform;
        return c;
    }

    // The survey panel: three steps, a Next button labelled by its child "Text", the answer fields, the response and Retry.
    public FeedbackTests()
    {
        var panel = new GameObject("Feedback");
        var anim = panel.AddComponent<AnimationFeedback>();
        sf = panel.AddComponent<SendFeedback>();
        // Only step 0 starts active.
        for (int i = 0; i < 3; i++) (steps[i] = Ui<Transform>("Step " + i, panel).gameObject).SetActive(i == 0);
        anim.steps = panel.AddComponent<SwitchFeedbackMenu>().steps = steps;
        next = Ui<Button>("Next", panel);
        label = Ui<Text>("Text", next.gameObject);
        label.text = "NEXT";
        next.onClick.AddListener(anim.Next);
        sf.EmailInput = Ui<Text>("Email", steps[2]);
        sf.CommentaryInput = Ui<Text>("Comment", steps[2]);
        sf.AgeInput = Ui<Dropdown>("Age", steps[2]);
        // Index 2 is "26-35", which the posted form carries as ageRange.
        sf.AgeInput.AddOptions(new() { "-18", "18-25", "26-35" });
        sf.ReponseObject = new GameObject("Response");
        sf.ReponseObject.SetActive(false);
        status = Ui<Text>("Status Text", sf.ReponseObject);
        sf.RetryButton = Ui<Button>("Retry", panel).gameObject;
        sf.RetryButton.SetActive(false);
        Host.Frame();
    }

    // Clicks Next on the last step, then runs frames until the answer comes (15 s at most).
    void Post()
    {
        next.onClick.Invoke();
        // Sleeping between frames gives the web request real time to finish. The loop stops on any
        // other status or after 15 s of wall time.
        for (var t = Stopwatch.StartNew(); status.text is "" or "Waiting Answer ..." && t.Elapsed.TotalSeconds < 15; Thread.Sleep(10)) Host.Frame();
    }

    [Fact]
    public void SwitchFeedbackMenu_shows_every_step_but_the_one_given()
    {
        // Switch(n) hides only step n. An index of 3 matches no step, so all stay shown.
        sf.GetComponent<SwitchFeedbackMenu>().Switch(1);
        Assert.Equal(new[] { true, false, true }, steps.Select(s => s.activeSelf));
        sf.GetComponent<SwitchFeedbackMenu>().Switch(3);
        Assert.All(steps, s => Assert.True(s.activeSelf));
    }

    [Fact]
    public async System.Threading.Tasks.Task The_survey_steps_to_SEND_and_posts_the_answers_to_the_feedback_server()
    {
        // Two Next clicks reach the last step, where the label becomes SEND.
        next.onClick.Invoke();
        next.onClick.Invoke();
        Assert.Equal((false, false, true, "SEND"), (steps[0].activeSelf, steps[1].activeSelf, steps[2].activeSelf, label.text));
        // The expected line shows difficulty 3.9 sent as 3. The level 2 fields are sent empty
        // because DidLevel2 is 0, even though Level2Fun is set.
        sf.ChangeDidLevel1(1); sf.ChangeLevel1Difficulty(3.9f); sf.ChangeLevel1Fun(4); sf.ChangeLevel1BossDead(1);
        sf.ChangeDidLevel2(0); sf.ChangeLevel2Fun(5);
        sf.ChangeDidChallenge(1); sf.ChangeChallengeUseful(2); sf.ChangeChallengeFun(5);
        sf.ChangeGameReview(4); sf.ChangeGameBuy(0); sf.ChangeGamePrice(2);
        sf.EmailInput.text = "a@b.c";
        sf.CommentaryInput.text = "Nice game";
        sf.AgeInput.value = 2;
        string file = Path.GetTempFileName();
        // The server path swaps the tests/Game.Tests part of this build's output directory for
        // stubs/FeedbackServer. Both projects must therefore build to matching layouts.
        string dll = AppContext.BaseDirectory.Replace(Path.Combine("tests", "Game.Tests"), Path.Combine("stubs", "FeedbackServer")) + "FeedbackServer.dll";
        using var server = Process.Start("dotnet", $"\"{dll}\" \"{file}\" --urls http://127.0.0.1:8080");
        try
        {
            using var http = new HttpClient();
            // Polls for up to 20 s. Any HTTP answer, including the server's 404 fallback, shows it
            // is listening.
            for (var t = Stopwatch.StartNew(); t.Elapsed.TotalSeconds < 20; Thread.Sleep(100))
                try { await http.GetAsync("http://127.0.0.1:8080/"); break; } catch (HttpRequestException) { }
            Post();
        }
        finally { server.Kill(); server.WaitForExit(); }
        Assert.Equal("Finished Uploading Feedback", status.text);
        Assert.False(sf.RetryButton.activeSelf);
        // The server URL-escapes each key and value, hence %40 and %20.
        Assert.Equal("email=a%40b.c&ageRange=26-35&level1Difficulty=3&level1Fun=4&level1BossDead=1&level1BossDifficulty=1"
            + "&level2Difficulty=&level2Fun=&level2BossDead=&level2BossDifficulty=&challengeReview=2&challengeFun=5"
            + "&gameReview=4&willYouBuy=0&howIsThePrice=2&otherThing=Nice%20game", File.ReadAllLines(file).Single());
        File.Delete(file);
    }

    [Fact]
    public void With_nothing_listening_the_error_shows_and_Retry_comes_back()
    {
        // No server runs here, so the post fails. The status shows some error text and Retry
        // becomes visible.
        next.onClick.Invoke();
        next.onClick.Invoke();
        Post();
        Assert.NotEqual("Finished Uploading Feedback", status.text);
        Assert.NotEmpty(status.text);
        Assert.True(sf.RetryButton.activeSelf);
    }
}
