// The jobs of ../shared/jobs.md, through scenes as the start builds them and lines as it reads
// them. One class: the tests share the engine's static state, so they run one at a time.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    static GameManager Load(string scene = "LEVEL_1")
    {
        File.Delete("PlayerPrefs.txt");
        GameManager.Timer = 0;
        Input.touchCount = 0;
        Program.Start(scene);
        return Object.FindObjectOfType<GameManager>();
    }

    static void Run(params string[] lines)
    {
        foreach (var line in lines) Assert.Null(Program.Run(line));
    }

    static int Boxes() => GameObject.FindGameObjectsWithTag("Black").Length + GameObject.FindGameObjectsWithTag("White").Length;

    static string Scene() => SceneManager.GetActiveScene().name;

    [Fact]
    public void LevelSetUpBuildsTheTower()
    {
        var gm = Load();
        var platforms = Engine.objects.Where(o => o.transform.parent == gm.transform).Select(o => o.transform).ToList();
        Assert.Equal(Enumerable.Range(0, 11).Select(q => (2f * q, 15f * q)), platforms.Select(p => (p.position.y, p.rotation.eulerAngles.y)));
        Assert.Same(platforms.Last().gameObject, gm.O);
        Assert.Equal(gm.S_P.transform.position, gm.B.transform.position);
        Assert.Equal(gm.P_SP.transform.position.y, gm.P.transform.position.y, 1);
    }
}
