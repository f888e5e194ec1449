/*
 * Uses a fixed seed and fifty generated music codes. Each code must pass CheckCode, while each
 * altered form must fail: last character swapped between 1 and 2, first character dropped, lower
 * case, or only the last eight characters.
 */
using UnityEngine;
using Xunit;

public class MusicCodeTests
{
	[Fact]
	public void GeneratedCodesAreAcceptedAndAlteredOnesRefused()
	{
		Levels.NewSession();
		Random.seed = 24;
		for (int i = 0; i < 50; i++)
		{
			string code = MusicCodeGenerator.CreateCode();
			Assert.True(MusicCodeGenerator.CheckCode(code), code);

			char last = code[code.Length - 1];
			string otherEnd = code.Substring(0, code.Length - 1) + (last == '1' ? '2' : '1');
			Assert.False(MusicCodeGenerator.CheckCode(otherEnd), otherEnd);
			Assert.False(MusicCodeGenerator.CheckCode(code.Substring(1)));
			Assert.False(MusicCodeGenerator.CheckCode(code.ToLowerInvariant()));
			Assert.False(MusicCodeGenerator.CheckCode(code.Substring(code.Length - 8)));
		}
	}
}
