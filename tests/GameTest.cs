// Test base: each test starts the program through the README's host class, with its own save folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string dataDir_;
	protected EngineHost host_;

	protected GameTest()
	{
		dataDir_ = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir_);
		Environment.SetEnvironmentVariable("PROGRAM_DATA", dataDir_);
		host_ = new EngineHost();
	}

	/** 起動し直す（同じ保存フォルダ） */
	protected void Restart()
	{
		host_ = new EngineHost();
	}

	/** タイトルから空きスロットに新しいゲームを始め、frames フレーム進める */
	protected void NewGame(int frames, string name = "ゆけむり荘")
	{
		Run("frames 5", "key select", "key select", "text " + name, "frames " + frames);
	}

	/** 入力行を順に実行する */
	protected void Run(params string[] lines)
	{
		foreach (string line in lines) host_.Run(line);
	}

	protected string Screen()
	{
		return host_.Screen();
	}

	public void Dispose()
	{
		try { Directory.Delete(dataDir_, true); } catch (IOException) { }
	}
}
