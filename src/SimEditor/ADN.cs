using System.Windows.Forms;
using System;
using System.Text;

namespace SimEditor
{
	#region Class ADN
	public class ADN: IComparable
	{
		byte[] EncodedADN;
        public string PhoneNo;
        public string Name;
        public string PhoneNoType;
        public int LenName = 0, LenNumber = 0;
        public int myIndex = -1;
		
		#region Constructor
		public ADN (byte[] encodedadn)
		{
			this.EncodedADN = encodedadn;
			DecodeADN();
		}
        public ADN()
        {
        }

        public ADN(string PhoneNo, string Name)
        {
            this.PhoneNo = PhoneNo;
            this.Name = Name;
            EncodeADN();
        }

        #endregion
        #region IComparable Members
        public int CompareTo(object obj)
        {
            if (!(obj is ADN))
            {
                throw new InvalidCastException("This object is not of this type");

            }
            // A null Name sorts after any name that is set, and two null names compare as equal.
            if (((ADN)obj).Name == null && Name != null) return -1;
            else if (((ADN)obj).Name != null && Name == null) return 1;
            else if (((ADN)obj).Name == null && Name == null) return 0;

            return Name.CompareTo(((ADN)obj).Name);
        }

        #endregion

        #region EncodeADN
        public byte[] EncodeADN()
        {
            // When both the name and the number are empty, or both are null, the existing record
            // is returned unchanged. If the number is null while the name is set, StartsWith
            // throws.
            if (PhoneNo == "" && Name == "") return EncodedADN;
            if (PhoneNo == null && Name == null) return EncodedADN;

            int LenRecord=0;
			int LenNumber=0;
			int LenName=0;
			
			Encoding DefaultEncoding = Encoding.Default;
			byte[] NameEncoded = DefaultEncoding.GetBytes(Name);

			// Every record is name bytes followed by a 14-byte tail: length byte, TON/NPI byte,
			// then 12 bytes of packed digits. For a 30-byte record the name takes bytes 0..15 and
			// the tail starts at byte 16.
			LenName = SIMControl.ADNRecordLength - 14;
			LenRecord = SIMControl.ADNRecordLength;
			
			EncodedADN = new byte[LenRecord];

			// Unused name positions are filled with 0xFF, which DecodeADN treats as the end of the
			// name. Name bytes past LenName are dropped.
			for (int i = 0; i < LenName; i++)
			{
				if (i >= NameEncoded.Length)
					EncodedADN[i] = 0xFF;
				else
					EncodedADN[i] = SMS.convertByte2Gsm(NameEncoded[i]);
			}
			byte[] sourceNumber = null;
        	// EncodedADN[LenName] = (byte Length of BCD Number)
			//  EncodedADN[LenName+1] = (byte TON/NPI for number)
		
			if (PhoneNo.StartsWith("+")) // International number
			{
				// 0x91 marks an international number, and the leading '+' is not stored as a
				// digit. 0x81 is used for every other number.
				EncodedADN[LenName + 1] = 0x91;
				sourceNumber = DefaultEncoding.GetBytes(PhoneNo.Substring(1));
			}
			else
			{
				EncodedADN[LenName + 1] = 0x81;
				sourceNumber = DefaultEncoding.GetBytes(PhoneNo);
			}
			
			// Two digits go into each packed byte, rounded up. For example, 11 digits need 6
			// bytes.
			LenNumber = sourceNumber.Length/2;
			if (sourceNumber.Length % 2 > 0 )
				LenNumber = LenNumber + 1;
			byte[] destNumber = new byte[LenNumber];
            SMS.Encode_ASCII_To_BCD(sourceNumber, destNumber);

			// The stored length counts the TON/NPI byte as well as the digit bytes, so 6 digit
			// bytes are stored as 7.
			EncodedADN[LenName] = (byte)(LenNumber+1);			
			//  EncodedADN[LenName+2..LenName+13] = (byte[] DiallingNumber)
			for(int i = 0; i < 12; i++)
				EncodedADN[i + LenName + 2] = 0xFF;

			Buffer.BlockCopy(destNumber, 0, EncodedADN, LenName + 2, destNumber.Length);
			
			return EncodedADN;
		}
        #endregion
        #region DecodeADN
        private void DecodeADN()
		{
			int LenRecord=0;
			
			// A first byte of 0x00 leaves Name and PhoneNo unset.
			if (EncodedADN[0] == 0x00) // first byte in 'record'
				return;
			// A first byte of 0xFF means the name is blank. The length byte still follows the whole
			// name field, at the record length less 14, and 0xFF there means the record is empty.
			if (EncodedADN[0] == 0xFF)
			{
				LenRecord = EncodedADN.Length;
				LenName = LenRecord - 14;
				LenNumber = EncodedADN[LenName];
				if (EncodedADN[LenName] == 0xFF)
					return;
			}
			else
			{
				LenRecord = EncodedADN.Length;
				LenName = LenRecord - 14;
				LenNumber = EncodedADN[LenName];
			}
			byte[] bName = new byte[LenName];  
			int i;

			for (i = 0; i < LenName; i++)
			{
				if (EncodedADN[i] == 0xFF)
				{
					break;
				}
				bName[i] = SMS.convertGSM2byte(EncodedADN[i]);
			}
			Encoding DefaultEncoding= Encoding.Default;
			// Substring keeps only the bytes read before the first 0xFF, so unused zero bytes are
			// not included.
			Name = DefaultEncoding.GetString(bName).Substring(0,i);
			if (Name == "") 
				Name = "N/A";

			if (EncodedADN[LenName + 1] == 0x91) // International number
			{
				// LenNumber includes the TON/NPI byte, so one is subtracted to get the count of
				// digit bytes.
				byte[] destNumber = new byte[LenNumber - 1];
				byte[] sourceNumber = new byte[(LenNumber - 1) * 2];
				Buffer.BlockCopy(EncodedADN, LenName + 2, destNumber, 0, LenNumber - 1);
			
				SMS.Decode_BCD_to_ASCII(destNumber, sourceNumber);
				// Trailing NUL characters are removed, because the decode buffer holds two
				// characters for every packed byte.
				PhoneNo = ("+" + Encoding.ASCII.GetString(sourceNumber)).TrimEnd('\0');
				PhoneNoType = "International";
			} 
			else
			{
				byte[] destNumber = new byte[3];
				byte[] sourceNumber = new byte[3];
				// A length of 0 or 0xFF means there is no number, so PhoneNo becomes an empty
				// string.
				if (LenNumber > 0 && LenNumber != 0xFF)
				{
					destNumber = new byte[LenNumber - 1];
					sourceNumber = new byte[(LenNumber - 1) * 2];
					Buffer.BlockCopy(EncodedADN, LenName + 2, destNumber, 0,LenNumber - 1);
				
					SMS.Decode_BCD_to_ASCII(destNumber, sourceNumber);
				}
				PhoneNo = Encoding.ASCII.GetString(sourceNumber).TrimEnd('\0');
				PhoneNoType = "National";
			}
		}
        #endregion
        #region ToString
        public override String ToString()
		{
            if (Name == null || Name == "") return null;
			
			return "Name '" + Name + "'" + "\n" + "Phone '" + PhoneNo + "'";
		}
        #endregion
        #region ToStringArray
        public String[] ToStringArray()
		{
			// A record with 0xFF at both byte 0 and its length byte (the record length less 14)
			// counts as deleted or empty. This is the same test used in IsEmpty.
			if (EncodedADN[0] == 0xFF && EncodedADN[EncodedADN.Length - 14] == 0xFF)
				return null;

            if (Name == null || Name == "") return null;

            string[] names = { "Name '" + Name + "'", "Phone '" + PhoneNo + "'" };

			return names;
		}
        #endregion
        #region ToCommaString
        public String ToCommaString()
        {
            if (EncodedADN[0] == 0xFF && EncodedADN[EncodedADN.Length - 14] == 0xFF)
				return null;
			
			return "\"" + Name + "\",\"" + PhoneNo + "\"";
        }
        #endregion
        #region FromCommaString
        public int FromCommaString(string commastring )
        {
            if (commastring == null || commastring == "") return -1;
            try
            {
                // The line is split only at the first "," between the two quoted fields, so a comma
                // in the name stays in the name. Substring removes the quote character left at each
                // end. A line with no "," goes to the catch block, which returns -2.
                string[] elements = commastring.Split(new string[] {"\",\""}, 2, StringSplitOptions.None);
                Name = elements[0].Substring(1);
                PhoneNo = elements[1].Substring(0, elements[1].Length - 1);
                EncodeADN();
            }
            catch (Exception exc)
            {
                MessageBox.Show("Invalid file format. Error during import : " + exc.Message, "Error importing phonebook entry");
                return -2;
            }
            return 0;
        }
        #endregion

        #region Delete
        public void Delete()
        {
			// A deleted record is all 0xFF bytes, which makes IsEmpty true.
			EncodedADN = new byte[SIMControl.ADNRecordLength];
            
			for (int i = 0; i < EncodedADN.Length; i++)
				EncodedADN[i] = 0xFF;

            PhoneNo = null;
            Name = null;
            
        }

        //is returns true if the object is empty. empty == True delete == true.
        public bool IsEmpty()
        {
            if (EncodedADN == null) return true;
            if (EncodedADN[0] == 0xFF && EncodedADN[EncodedADN.Length - 14] == 0xFF)
                return true;
            return false;
        }


        #endregion

    }	//class ADN
	#endregion
}
