/*
 * An immutable value whose nine fields round-trip through a binary stream in one fixed order. The
 * BinaryReader constructor and FastWrite must list the fields in matching order and types. A file
 * written by one is read correctly by the other only while both stay in step. All properties are
 * get-only, so a loaded instance cannot change after construction.
 */
using System.IO;

namespace CalroVex.TGASchedulingService
{
	/// <summary>
	/// The weight cal mode flags and auto-weight parameters of a scheduled item, as saved to its file.
	/// </summary>
	public class SavedWeightCal
	{
		public SavedWeightCal(bool calibrate, bool verify, double verifyCriteria, int panFixture1, int panFixture2,
			int panFixture3, float panFixture1Weight, float panFixture2Weight, float panFixture3Weight)
		{
			Calibrate = calibrate;
			Verify = verify;
			VerifyCriteria = verifyCriteria;
			PanFixture1 = panFixture1;
			PanFixture2 = panFixture2;
			PanFixture3 = panFixture3;
			PanFixture1Weight = panFixture1Weight;
			PanFixture2Weight = panFixture2Weight;
			PanFixture3Weight = panFixture3Weight;
		}

		/// <summary>
		/// C# evaluates these arguments left to right, so this order is the file layout: two bools,
		/// a double, three ints and three floats, which is 1+1+8+12+12 = 34 bytes. A stream with
		/// fewer bytes left makes a read throw EndOfStreamException.
		/// </summary>
		public SavedWeightCal(BinaryReader reader)
			: this(reader.ReadBoolean(), reader.ReadBoolean(), reader.ReadDouble(), reader.ReadInt32(), reader.ReadInt32(),
				reader.ReadInt32(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle())
		{
		}

		public bool Calibrate { get; }
		public bool Verify { get; }
		public double VerifyCriteria { get; }
		public int PanFixture1 { get; }
		public int PanFixture2 { get; }
		public int PanFixture3 { get; }
		public float PanFixture1Weight { get; }
		public float PanFixture2Weight { get; }
		public float PanFixture3Weight { get; }

		/// <summary>
		/// Writes in the same order and with the same types that the reader constructor expects, so
		/// any change here must also be made there.
		/// </summary>
		public void FastWrite(BinaryWriter writer, object context)
		{
			writer.Write(Calibrate);
			writer.Write(Verify);
			writer.Write(VerifyCriteria);
			writer.Write(PanFixture1);
			writer.Write(PanFixture2);
			writer.Write(PanFixture3);
			writer.Write(PanFixture1Weight);
			writer.Write(PanFixture2Weight);
			writer.Write(PanFixture3Weight);
		}
	}
}
