// Stand-in for Gif.Components.AnimatedGifEncoder of the NGif library, which no registry serves.
// Only the members MainForm calls. Each frame is encoded by System.Drawing's GIF encoder; its
// colour table becomes the frame's local table, and the frames are joined into one GIF89a with a
// loop block for the repeat count and a graphic control block per frame.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Gif.Components
{
	//---------------------------------------------------
	// AnimatedGifEncoder
	// writes frames to an animated GIF file
	public class AnimatedGifEncoder
	{
		// output file
		private Stream output = null;
		// loop count: -1 plays once, 0 repeats forever
		private int repeat = -1;
		// first frame written flag
		private bool started = false;

		#region Public Methods

		// start writing to file
		public void Start(string file)
		{
			output = new FileStream(file, FileMode.Create, FileAccess.Write);
			started = false;
		}

		// set number of loops (0: forever); call before the first frame
		public void SetRepeat(int count)
		{
			repeat = count;
		}

		// add a frame
		public void AddFrame(Image image)
		{
			MemoryStream ms = new MemoryStream();
			image.Save(ms, ImageFormat.Gif);
			byte[] gif = ms.ToArray();

			// global colour table of the frame's own GIF
			int screen = gif[10];
			int table = (screen & 0x80) != 0 ? 3 << ((screen & 7) + 1) : 0;

			if (!started) {
				// header and logical screen, without a global table
				Write(new byte[] { (byte)'G', (byte)'I', (byte)'F', (byte)'8', (byte)'9', (byte)'a',
					gif[6], gif[7], gif[8], gif[9], 0, 0, 0 });
				if (repeat >= 0) {
					// NETSCAPE2.0 loop block
					Write(new byte[] { 0x21, 0xFF, 11 });
					Write(System.Text.Encoding.ASCII.GetBytes("NETSCAPE2.0"));
					Write(new byte[] { 3, 1, (byte)(repeat & 0xFF), (byte)(repeat >> 8), 0 });
				}
				started = true;
			}

			// skip the frame's extensions up to its image descriptor
			int p = 13 + table;
			while (gif[p] == 0x21) {
				p = SkipSubBlocks(gif, p + 2);
			}

			// graphic control block: no disposal, no delay, no transparency
			Write(new byte[] { 0x21, 0xF9, 4, 0, 0, 0, 0, 0 });

			// image descriptor, the global table moved into a local one
			int descriptor = gif[p + 9];
			if ((descriptor & 0x80) == 0 && table > 0) {
				output.Write(gif, p, 9);
				output.WriteByte((byte)(0x80 | (descriptor & 0x40) | (screen & 7)));
				output.Write(gif, 13, table);
			} else {
				int local = (descriptor & 0x80) != 0 ? 3 << ((descriptor & 7) + 1) : 0;
				output.Write(gif, p, 10 + local);
				p += local;
			}

			// LZW code size and image data
			int end = SkipSubBlocks(gif, p + 11);
			output.Write(gif, p + 10, end - p - 10);
		}

		// finish the file
		public void Finish()
		{
			output.WriteByte(0x3B);
			output.Close();
			output = null;
		}

		#endregion

		#region Private Methods

		private void Write(byte[] bytes)
		{
			output.Write(bytes, 0, bytes.Length);
		}

		// position after the data sub-blocks starting at p
		private static int SkipSubBlocks(byte[] gif, int p)
		{
			while (gif[p] != 0) {
				p += gif[p] + 1;
			}
			return p + 1;
		}

		#endregion
	}
}
