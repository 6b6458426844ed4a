using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each test builds the example's scene anew and plays it through the example's own commands.
public class EscapeRoomTests
{
    readonly EscapeRoomScene scene = new EscapeRoomScene();

    void Do(params string[] commands) => scene.Run(new StringReader(string.Join("\n", commands)));

    static bool On(string name) => EscapeRoomScene.Find(name).activeSelf;

    [Fact]
    public void ReadmeSessionEndsTheGame()
    {
        var readme = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "README.md"));
        Do(Regex.Match(readme, "```session\n(.*?)```", RegexOptions.Singleline).Groups[1].Value);
        Assert.True(Singleton.instance.Light1Activated && Singleton.instance.Light2Activated && Singleton.instance.Light3Activated);
        Assert.True(On("EndDirector"));
    }
}
