// Stand-in for WWUtils.Audio.WAV: reads RIFF/WAVE bytes (16-bit PCM, mono or stereo).
using System;

namespace WWUtils.Audio
{
	public class WAV
	{
		public float[] LeftChannel { get; private set; }
		public int SampleCount { get; private set; }
		public int Frequency { get; private set; }

		public WAV(byte[] wav)
		{
			int channels = 1;
			int pos = 12;
			// not RIFF/WAVE: no samples
			if (wav.Length < 12 || System.Text.Encoding.ASCII.GetString(wav, 0, 4) != "RIFF" || System.Text.Encoding.ASCII.GetString(wav, 8, 4) != "WAVE") {
				return;
			}
			// walk the chunks up to "data"
			while (pos + 8 <= wav.Length) {
				string id = System.Text.Encoding.ASCII.GetString(wav, pos, 4);
				int size = BitConverter.ToInt32(wav, pos + 4);
				pos += 8;
				if (id == "fmt ") {
					channels = BitConverter.ToInt16(wav, pos + 2);
					Frequency = BitConverter.ToInt32(wav, pos + 4);
				} else if (id == "data") {
					SampleCount = size / 2 / channels;
					LeftChannel = new float[SampleCount];
					for (int i = 0; i < SampleCount; i++) {
						LeftChannel[i] = BitConverter.ToInt16(wav, pos + i * 2 * channels) / 32768f;
					}
					return;
				}
				pos += size + (size & 1);
			}
		}
	}
}
