/*
 * Drives the plug-in's commands through the stub command line by feeding typed input, then checks
 * the shape files they write or the messages they print.
 */
using System;
using System.IO;
using HostMgd.ApplicationServices;
using Xunit;

public class CommandsTests
{
    static string Run(string input)
    {
        // Each run starts in a fresh temporary folder, so the last test can check that nothing was
        // written there.
        Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName);
        var output = new StringWriter();
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        Application.Main(new[] { typeof(NortaBex.nanoCAD.Commands).Assembly.Location });
        return output.ToString();
    }

    [Fact]
    public void ShpEduWritesPointsAtTheTypedStep()
    {
        // A radius of 2 gives a circumference of about 12.57, and a step of 1.5 is 0.75 radians.
        // Points at 0 to 12 make 9 lines, plus the two header lines.
        Run("SHP_EDU\ncircle 2\n1.5\n");
        string[] lines = File.ReadAllLines(@"c:\NortaBex\Edu\Shapes\cad.shp");
        Assert.Equal("shp", lines[0]);
        Assert.Equal("9", lines[1]);
        Assert.Equal(11, lines.Length);
        for (int i = 2; i < lines.Length; i++)
            Assert.Equal(string.Format("{0:E}\t{1:E}", 2 * Math.Cos((i - 2) * 0.75), 2 * Math.Sin((i - 2) * 0.75)), lines[i]);
    }

    [Fact]
    public void ShpProKeepsHalfStepOnEnter()
    {
        // With a radius of 1, the half step of 0.5 gives points at 0 to 6, which is 13 points.
        Run("SHP_PRO\ncircle 1\n\n");
        string[] lines = File.ReadAllLines(@"c:\NortaBex\Pro\Shapes\cad.shp");
        Assert.Equal("13", lines[1]);
        Assert.Equal(15, lines.Length);
    }

    [Fact]
    public void WrongOrNoPickWritesNoFile()
    {
        string output = Run("SHP_EDU\npoint\n\nSHP_PRO\narc 1 90\n\nSHP_EDU\n\n");
        Assert.Contains("Not a curve", output);
        Assert.Contains("Curve is not closed", output);
        // The last pick is cancelled, then the next Command prompt reads end of input, and Main
        // returns.
        Assert.EndsWith("curve: Command: ", output);
        Assert.Empty(Directory.GetFiles("."));
    }
}
