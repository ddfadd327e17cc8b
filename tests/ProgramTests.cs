/*
 * Each test renders a generated PNG to a temp file, feeds its path to Program.Main through
 * redirected console input, and inspects the captured output for palette and image text or an
 * error.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using Xunit;

namespace penis {
	public class ProgramTests {
		/// <summary>
		/// Pixels are filled row-major, so the callback's index maps to column i % w and row i / w;
		/// any earlier input lines go before the path.
		/// </summary>
		static string Run(int w, int h, Func<int, Color> pixel, string before = "") {
			var f = Path.GetTempFileName();
			using (var bmp = new Bitmap(w, h)) {
				for (var i = 0; i < w * h; i++)
					bmp.SetPixel(i % w, i / w, pixel(i));
				bmp.Save(f, ImageFormat.Png);
			}
			var o = new StringWriter();
			Console.SetIn(new StringReader(before + f + "\n"));
			Console.SetOut(o);
			Program.Main();
			File.Delete(f);
			return o.ToString();
		}

		[Fact]
		public void ConvertsAfterAskingAgain() {
			int[] layout = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 0, 0, 8, 1, 1, 1, 1 };
			var o = Run(8, 2, i => Color.FromArgb(255, layout[i] * 16 + 15, 0, 255 - layout[i] * 16), "/no/such.png\n");
			Assert.Equal("File path absolute:\nwhat this does not exist\nPALLET\n"
				+ "0F00FH,0F10EH,0F20DH,0F30CH,0F40BH,0F50AH,0F609H,0F708H,0F807H,\n"
				+ "IMAGE\n00002H,00002H,03210H,07654H,08008H,01111H", o);
			// Input holds only a missing path, so Main must return within five seconds instead of
			// asking forever.
			Console.SetIn(new StringReader("/no/such.png\n"));
			var t = new Thread(Program.Main);
			t.Start();
			var ended = t.Join(5000);
			t.Abort();
			Assert.True(ended, "input ended, but it kept asking");
		}

		[Fact]
		public void RefusesWidthNotMultipleOf4() {
			var o = Run(6, 1, i => Color.Red);
			Assert.Contains("WIDTH IS NOT MULTIPLE OF 4", o);
			Assert.DoesNotContain("PALLET", o);
		}

		[Fact]
		public void AllowsAtMost16Colours() {
			// Sixteen distinct greys sit exactly at the limit.
			Assert.Contains("IMAGE", Run(16, 1, i => Color.FromArgb(i, i, i)));
			// Red values 0 to 16 give seventeen colours, one over the limit.
			Assert.EndsWith("PALLET OVERFLOW MAX LIMIT 16", Run(20, 1, i => Color.FromArgb(Math.Min(i, 16), 0, 0)));
		}
	}
}
