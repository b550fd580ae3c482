/*
 * Runs the SameFiles program in-process through Enter, using small files written once into a fresh
 * temporary directory, and checks its exit code, output and errors. Each file differs from x in
 * one way, such as line endings, case, padding, tabs or a first field.
 */
using System;
using System.IO;
using Shell.NET.SameFiles;
using Xunit;

public class AppTests : App
{
    static StringWriter m_err;

    static AppTests()
    {
        // Moves the process into the new directory, so every relative name in the tests resolves
        // there.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Directory.CreateDirectory("sub");
        // Name and content pairs: x and sub/x match, and crlf differs from x only in its line
        // endings.
        string[] files = { "x", "A b c\nd\n", "sub/x", "A b c\nd\n", "crlf", "A b c\r\nd\r\n", "y", "A b c\nD\n",
            "lower", "a B c\nd", "padded", " A b c \nd", "tabbed", "A\tb  c\nd", "fields", "Zz b c\nd", "chars", "zzb c\nd" };
        for (int i = 0; i < files.Length; i += 2)
            File.WriteAllText(files[i], files[i + 1]);
    }

    static string Run(int code, params string[] args)
    {
        StringWriter output = new StringWriter();
        m_err = new StringWriter();
        Console.SetOut(output);
        Console.SetError(m_err);
        Assert.Equal(code, new AppTests().Enter(args));
        return output.ToString();
    }

    [Fact]
    public void ComparesTextLines()
    {
        Assert.Equal("x and crlf are identicals.\n", Run(0, "x", "crlf"));
        Assert.Equal("x and y are differents.\n", Run(0, "x", "y"));
    }

    // Same as x under the option, not under the other.
    [Theory]
    [InlineData("-C", "-b", "lower")]
    [InlineData("-b", "-C", "padded")]
    [InlineData("-s", "-b", "tabbed")]
    [InlineData("-1", "+1", "fields")]
    [InlineData("+2", "-2", "chars")]
    public void TextOptionMakesLinesSame(string option, string other, string name)
    {
        // With -e the tests expect exit code 100 for identical files and 101 for different ones,
        // with nothing written.
        Run(100, "-e", option, "x", name);
        Run(101, "-e", other, "x", name);
    }

    [Fact]
    public void BinaryModeSeesLineEndings()
    {
        Assert.Equal("x and crlf are differents.\n", Run(0, "-B", "x", "crlf"));
    }

    [Fact]
    public void TargetDirTakesLaterNames()
    {
        // After -d sub, the first name is compared with each later name taken from sub, so x
        // appears twice.
        Assert.Equal("crlf and sub/x are identicals.\ncrlf and sub/x are identicals.\n", Run(0, "-d", "sub", "crlf", "x", "x"));
    }

    [Fact]
    public void ReportsOnlyDiffOrSame()
    {
        Assert.Equal("", Run(0, "-D", "x", "crlf"));
        Assert.Equal("x and y are differents.\n", Run(0, "-D", "x", "y"));
        Assert.Equal("", Run(0, "-S", "x", "y"));
    }

    [Fact]
    public void ErrorCodeWritesNothing()
    {
        Assert.Equal("", Run(100, "-e", "x", "crlf"));
        Assert.Equal("", Run(101, "-e", "x", "y"));
    }

    [Fact]
    public void StatsFollowReport()
    {
        Assert.Equal("x and y are differents.\nStats:\n\tScanned   files: 1\n\tIdentical files: 0\n\tDifferent files: 1\n", Run(0, "-v", "x", "y"));
    }

    [Fact]
    public void MissingFileIsNotCounted()
    {
        Assert.Contains("Scanned   files: 0", Run(0, "-v", "nope", "x"));
        Assert.Equal("File nope does not exist!\n", m_err.ToString());
    }

    [Fact]
    public void CommandLineMistakes()
    {
        Run(2, "x");
        Run(2, "-q", "x", "y");
        Assert.Contains("usage: SameFiles", m_err.ToString());
        Run(2, "x", "y", "-d");
        // "-5x" sets the '-' option to "5x". The expected exit 1 is what Enter returns for an
        // exception, and its message names 5x.
        Run(1, "-5x", "x", "y");
        Assert.Contains("5x", m_err.ToString());
    }
}
