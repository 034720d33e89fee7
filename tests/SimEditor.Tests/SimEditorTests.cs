/*
 * Runs SIMControl and ADN end to end: record coding, comma strings, the PIN loop of InitializeSIM,
 * a write read back and sorting. Each test points INFUNLTD_SIM at a new card file and closes the
 * device in Dispose, so InitializeSIM reopens reader 0 on that file. The PIN delegate logs each
 * tries count it is given.
 */
using System;
using System.Collections;
using System.IO;
using INFUNLTD_SDK;
using SimEditor;
using Xunit;

namespace SimEditor.Tests
{
	public class SimEditorTests : IDisposable
	{
		ArrayList triesAsked = new ArrayList();

		public SimEditorTests()
		{
			// A new card file: the stand-in makes it with 10 blank records.
			Environment.SetEnvironmentVariable("INFUNLTD_SIM", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
			// ADNRecordLength is static and one test sets it to 30, so every test starts again
			// from 28, the length that encoding before InitializeSIM uses.
			SIMControl.ADNRecordLength = 28;
		}

		public void Dispose()
		{
			INFUNLTD.CloseDevice();
		}

		// Hands the card each PIN in turn, as the user would type them.
		SIMControl SIMWithPINs(params string[] pins)
		{
			Queue queue = new Queue(pins);
			return new SIMControl(delegate(int remainingtries)
			{
				triesAsked.Add(remainingtries);
				// Dequeue throws once the PINs run out; a null entry is handed back as a cancel.
				return (string)queue.Dequeue();
			});
		}

		static byte[] Blank()
		{
			byte[] record = new byte[28];
			for (int i = 0; i < record.Length; i++)
				record[i] = 0xFF;
			return record;
		}

		[Fact]
		public void RecordsEncodeAndDecode()
		{
			byte[] national = new ADN("0301*#7", "a@_$").EncodeADN();
			// Name in GSM codes: a is 0x61, @ 0x00, _ 0x11 and $ 0x02, then FF padding.
			Assert.Equal(new byte[] { 0x61, 0x00, 0x11, 0x02, 0xFF }, new ArraySegment<byte>(national, 0, 5));
			// Length 5 counts the type byte 0x81 and four digit bytes: 03 gives 0x30, 01 gives
			// 0x10, *# gives 0xBA and the odd 7 gives 0xF7.
			Assert.Equal(new byte[] { 5, 0x81, 0x30, 0x10, 0xBA, 0xF7, 0xFF }, new ArraySegment<byte>(national, 14, 7));
			ADN decoded = new ADN(national);
			Assert.Equal("a@_$", decoded.Name);
			Assert.Equal("0301*#7", decoded.PhoneNo);
			Assert.Equal("National", decoded.PhoneNoType);

			byte[] international = new ADN("+4917612345", "Zed").EncodeADN();
			// The plus becomes type 0x91, and ten digits fill five bytes (49 as 0x94 and so on),
			// so the length is 6.
			Assert.Equal(new byte[] { 6, 0x91, 0x94, 0x71, 0x16, 0x32, 0x54, 0xFF }, new ArraySegment<byte>(international, 14, 8));
			decoded = new ADN(international);
			Assert.Equal("+4917612345", decoded.PhoneNo);
			Assert.Equal("International", decoded.PhoneNoType);

			ADN blank = new ADN(Blank());
			Assert.True(blank.IsEmpty());
			Assert.Null(blank.Name);
			Assert.Null(blank.ToStringArray());

			decoded.Delete();
			Assert.True(decoded.IsEmpty());
			Assert.Equal(Blank(), decoded.EncodeADN());
			Assert.Null(decoded.ToCommaString());

			// A nameless record keeps its number when the name field is longer than 14 bytes.
			SIMControl.ADNRecordLength = 30;
			ADN nameless = new ADN(new ADN("0301", "").EncodeADN());
			Assert.Equal("0301", nameless.PhoneNo);
			Assert.False(nameless.IsEmpty());
			Assert.NotNull(nameless.ToStringArray());
			// A missing name is written as N/A.
			Assert.Equal("\"N/A\",\"0301\"", nameless.ToCommaString());
		}

		[Fact]
		public void CommaStringRoundTrip()
		{
			string line = new ADN("+4917612345", "Zed").ToCommaString();
			Assert.Equal("\"Zed\",\"+4917612345\"", line);
			ADN imported = new ADN(Blank());
			Assert.Equal(0, imported.FromCommaString(line));
			Assert.Equal(new ADN("+4917612345", "Zed").EncodeADN(), imported.EncodeADN());
			Assert.Equal(0, imported.FromCommaString(new ADN("0301", "Smith, J").ToCommaString()));
			Assert.Equal("Smith, J", imported.Name);
			Assert.Equal("0301", imported.PhoneNo);
			// FromCommaString returns 0 on success and -1 for an empty line; a quoted comma stays
			// in the name.
			Assert.Equal(-1, imported.FromCommaString(""));
		}

		[Fact]
		public void ReadsTheCardAfterAWrongPINAndThenTheRightOne()
		{
			SIMControl sim = SIMWithPINs("0000", "1234");
			Assert.Equal(0, sim.InitializeSIM());
			// The first request shows 3 tries; the wrong 0000 costs one, so the second shows 2.
			Assert.Equal(new int[] { 3, 2 }, triesAsked.ToArray(typeof(int)));
			Assert.Equal(28, SIMControl.ADNRecordLength);
			// The file size divided by 28 gives ten records, and myIndex counts from 1.
			Assert.Equal(10, sim.ADNs.Length);
			Assert.Equal(10, sim.ADNs[9].myIndex);
			Assert.True(sim.ADNs[9].IsEmpty());
		}

		[Fact]
		public void ReadingStopsOnCancelOrWithNoCard()
		{
			Assert.Equal(SIMControl.SW_CHV_FAILED, SIMWithPINs(new string[] { null }).InitializeSIM());
			Environment.SetEnvironmentVariable("INFUNLTD_SIM", null);
			// With no card, InitializeSIM stops with SDK_READ_ERROR before any PIN is asked.
			Assert.Equal((int)INFUNLTD.ErrorCode.SDK_READ_ERROR, SIMWithPINs("1234").InitializeSIM());
		}

		[Fact]
		public void WritesARecordAndReadsItBack()
		{
			SIMControl sim = SIMWithPINs("1234");
			Assert.Equal(0, sim.InitializeSIM());
			sim.ADNs[2].Name = "Anna";
			sim.ADNs[2].PhoneNo = "+4930123";
			// Record 3 is ADNs[2]; true selects MF, DF_TELECOM and EF_ADN first, and a fresh
			// SIMControl then rereads the card.
			Assert.Equal(0, sim.UpdateADN(3, true));

			sim = SIMWithPINs("1234");
			Assert.Equal(0, sim.InitializeSIM());
			Assert.Equal("Anna", sim.ADNs[2].Name);
			Assert.Equal("+4930123", sim.ADNs[2].PhoneNo);
			Assert.True(sim.ADNs[1].IsEmpty());
		}

		[Fact]
		public void SortsByNameWithTheNamelessLast()
		{
			ArrayList entries = new ArrayList();
			entries.Add(new ADN("1", "Bob"));
			entries.Add(new ADN());
			entries.Add(new ADN("2", "Al"));
			entries.Sort();
			Assert.Equal("Al", ((ADN)entries[0]).Name);
			Assert.Equal("Bob", ((ADN)entries[1]).Name);
			Assert.Null(((ADN)entries[2]).Name);
		}
	}
}
