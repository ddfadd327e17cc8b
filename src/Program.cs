/*
 * Converts an image into console text listing a palette of up to 16 colors and the pixels packed
 * as palette indices. It asks for a path until an existing file is given, then loads it as a
 * bitmap. Each pixel is stored as a 4-bit index, four pixels per 16-bit word, with the leftmost
 * pixel in the lowest nibble.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace penis {
	internal static class Program {
		public static void Main() {
			Console.WriteLine("File path absolute:");
			string f = null;
			while (true) {
				f = Console.ReadLine();
				// Null means input has ended, so the program quits.
				if (f == null)
					return;
				if(File.Exists(f))
					break;
				Console.WriteLine("what this does not exist");
			}
			
			
			var bmp = (Bitmap) Image.FromFile(f);
			// Four pixels pack into one word, so each row must split evenly into groups of four.
			if (bmp.Width % 4 != 0) {
				Console.WriteLine("WIDTH IS NOT MULTIPLE OF 4");
				Console.Read();
				return;
			}


			var colors = new List<Color>();
			for (var i = 0; i < bmp.Width * bmp.Height; i++) {
				var c = Wrap(bmp, i);
				if (!colors.Contains(c))
					colors.Add(c);
				// Indices 0 to 15 fit one nibble.
				if (colors.Count > 16) {
					Console.Write("PALLET OVERFLOW MAX LIMIT 16");
					Console.Read();
					return;
				}
			}

			Console.WriteLine("PALLET");
			foreach (var c in colors) {
				Console.Write(ToNUM(c)+",");
			}
			Console.WriteLine("");
			Console.WriteLine("IMAGE");
			Console.Write("{0},{1}", ToHex((short) (bmp.Width / 4)), ToHex((short) bmp.Height));
			for (var i = 0; i < bmp.Width * bmp.Height; i+=4) {
				var pix0 = Wrap(bmp, i); 
				var pix1 = Wrap(bmp, i+1);
				var pix2 = Wrap(bmp, i+2);
				var pix3 = Wrap(bmp, i+3);
				
				var nibble0 = colors.FindIndex(X => X.A == pix0.A && X.R == pix0.R && X.G == pix0.G && X.B == pix0.B);
				var nibble1 = colors.FindIndex(X => X.A == pix1.A && X.R == pix1.R && X.G == pix1.G && X.B == pix1.B) << 4;
				var nibble2 = colors.FindIndex(X => X.A == pix2.A && X.R == pix2.R && X.G == pix2.G && X.B == pix2.B) << 8;
				var nibble3 = colors.FindIndex(X => X.A == pix3.A && X.R == pix3.R && X.G == pix3.G && X.B == pix3.B) << 12;

				// Example: indices 1,2,3,4 give 0x4321, printed as 04321H.
				var word = nibble0 + nibble1 + nibble2 + nibble3;
				Console.Write("," + ToHex((short) word));
			}

			Console.ReadLine();
		}

		public static Color Wrap(Bitmap map, int i) {
			// For width 8, i=10 maps to x=2, y=1.
			return map.GetPixel(i % map.Width, i / map.Width);
		}

		public static string ToHex(short val) {
			return "0" + val.ToString("X4") + "H";
		}

		public static string ToNUM(Color pix) {
			// Each 0-255 channel divided by 16 becomes one hex digit, so 255 gives F.
			return "0"+(pix.A/16).ToString("X")+(pix.R / 16).ToString("X")+(pix.G / 16).ToString("X")+(pix.B / 16).ToString("X")+"H";
		}
	}
}
