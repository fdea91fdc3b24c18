using Valnezo.LocalDatabase.Tables;
using System;
using System.Collections.Generic;
using System.Text;
namespace Valnezo
{
    public static class CodeGenerator
    {
        private static byte[] Code;

        /// <summary>
        /// Numbers in the payload use BitConverter's machine byte order, and header bit 0x40
        /// records big-endian. Strings are converted to ISO-8859-2. Each string is written as a
        /// length byte (byte count plus one), its bytes and a terminating zero.
        /// </summary>
        public static byte[] GenerateCodeV3(Artikel produkt, decimal menge, decimal portion, uint number, DateTime date, string orderNumber, string customerNumber, bool atOnce, bool variabel, short Water, List<Guid> Additive)
        {


            // Maps a component id to every slot number it occupies. A component configured in two
            // slots appears once here, with both numbers in its list.
            Dictionary<Guid, List<int>> Komponenten = new Dictionary<Guid, List<int>>();

            Dictionary<string, Anlagenkonfiguration.Item> config = Anlagenkonfiguration.Values;

            // Silo positions 1 to 4 become slots 11 to 14. Each check tests Count before the
            // matching ItemN, so unused positions are skipped.
            if (config["silo"].Count > 0 && config["silo"].Item1 != null)
            {
                if (!Komponenten.ContainsKey(config["silo"].Item1.Id.Value))
                    Komponenten.Add(config["silo"].Item1.Id.Value, new List<int>());

                Komponenten[config["silo"].Item1.Id.Value].Add(11);
            }
            if (config["silo"].Count > 1 && config["silo"].Item2 != null)
            {
                if (!Komponenten.ContainsKey(config["silo"].Item2.Id.Value))
                    Komponenten.Add(config["silo"].Item2.Id.Value, new List<int>());

                Komponenten[config["silo"].Item2.Id.Value].Add(12);

            }
            if (config["silo"].Count > 2 && config["silo"].Item3 != null)
            {
                if (!Komponenten.ContainsKey(config["silo"].Item3.Id.Value))
                    Komponenten.Add(config["silo"].Item3.Id.Value, new List<int>());

                Komponenten[config["silo"].Item3.Id.Value].Add(13);

            }
            if (config["silo"].Count > 3 && config["silo"].Item4 != null)
            {
                if (!Komponenten.ContainsKey(config["silo"].Item4.Id.Value))
                    Komponenten.Add(config["silo"].Item4.Id.Value, new List<int>());

                Komponenten[config["silo"].Item4.Id.Value].Add(14);

            }
            // Bunker positions 1 to 6 become slots 1 to 6.
            if (config["bunker"].Count > 0 && config["bunker"].Item1 != null)
            {
                if (!Komponenten.ContainsKey(config["bunker"].Item1.Id.Value))
                    Komponenten.Add(config["bunker"].Item1.Id.Value, new List<int>());

                Komponenten[config["bunker"].Item1.Id.Value].Add(1);
            }
            if (config["bunker"].Count > 1 && config["bunker"].Item2 != null)
            {
                if (!Komponenten.ContainsKey(config["bunker"].Item2.Id.Value))
                    Komponenten.Add(config["bunker"].Item2.Id.Value, new List<int>());

                Komponenten[config["bunker"].Item2.Id.Value].Add(2);
            }
            if (config["bunker"].Count > 2 && config["bunker"].Item3 != null)
            {
                if (!Komponenten.ContainsKey(config["bunker"].Item3.Id.Value))
                    Komponenten.Add(config["bunker"].Item3.Id.Value, new List<int>());

                Komponenten[config["bunker"].Item3.Id.Value].Add(3);
            }
            if (config["bunker"].Count > 3 && config["bunker"].Item4 != null)
            {
                if (!Komponenten.ContainsKey(config["bunker"].Item4.Id.Value))
                    Komponenten.Add(config["bunker"].Item4.Id.Value, new List<int>());

                Komponenten[config["bunker"].Item4.Id.Value].Add(4);
            }
            if (config["bunker"].Count > 4 && config["bunker"].Item5 != null)
            {
                if (!Komponenten.ContainsKey(config["bunker"].Item5.Id.Value))
                    Komponenten.Add(config["bunker"].Item5.Id.Value, new List<int>());

                Komponenten[config["bunker"].Item5.Id.Value].Add(5);
            }
            if (config["bunker"].Count > 5 && config["bunker"].Item6 != null)
            {
                if (!Komponenten.ContainsKey(config["bunker"].Item6.Id.Value))
                    Komponenten.Add(config["bunker"].Item6.Id.Value, new List<int>());

                Komponenten[config["bunker"].Item6.Id.Value].Add(6);
            }

            // Additive positions 1 to 5 become slots 21 to 25.
            if (config["additiv"].Count > 0 && config["additiv"].Item1 != null)
            {
                if (!Komponenten.ContainsKey(config["additiv"].Item1.Id.Value))
                    Komponenten.Add(config["additiv"].Item1.Id.Value, new List<int>());

                Komponenten[config["additiv"].Item1.Id.Value].Add(21);
            }
            if (config["additiv"].Count > 1 && config["additiv"].Item2 != null)
            {
                if (!Komponenten.ContainsKey(config["additiv"].Item2.Id.Value))
                    Komponenten.Add(config["additiv"].Item2.Id.Value, new List<int>());

                Komponenten[config["additiv"].Item2.Id.Value].Add(22);
            }
            if (config["additiv"].Count > 2 && config["additiv"].Item3 != null)
            {
                if (!Komponenten.ContainsKey(config["additiv"].Item3.Id.Value))
                    Komponenten.Add(config["additiv"].Item3.Id.Value, new List<int>());

                Komponenten[config["additiv"].Item3.Id.Value].Add(23);
            }
            if (config["additiv"].Count > 3 && config["additiv"].Item4 != null)
            {
                if (!Komponenten.ContainsKey(config["additiv"].Item4.Id.Value))
                    Komponenten.Add(config["additiv"].Item4.Id.Value, new List<int>());

                Komponenten[config["additiv"].Item4.Id.Value].Add(24);
            }
            if (config["additiv"].Count > 4 && config["additiv"].Item5 != null)
            {
                if (!Komponenten.ContainsKey(config["additiv"].Item5.Id.Value))
                    Komponenten.Add(config["additiv"].Item5.Id.Value, new List<int>());

                Komponenten[config["additiv"].Item5.Id.Value].Add(25);
            }

            // Every water component gets slot 20, but only if it was not already placed by the
            // configuration above.
            foreach (var item in Komponente.All())
            {
                if (item.Value.Art == Komponente.KomponenteArt.Wasser)
                {
                    if (!Komponenten.ContainsKey(item.Key))
                        Komponenten.Add(item.Key, new List<int>() { 20 });
                }
            }

            List<RezeptEintrag> rezept = new List<RezeptEintrag>();

            ExtendedBeton beton = ExtendedBeton.NachId(produkt.ExtendedBeton.Value);

            // Recipe components that have no slot, or whose Komponente record is missing, are
            // dropped silently.
            foreach (var item in ExtendedBetonComponent.NachRezept(produkt.ExtendedBeton.Value))
            {
                Komponente component = Komponente.ById(item.Value.Component);
                if (component != null && Komponenten.ContainsKey(item.Value.Component))
                {
                    foreach (int value in Komponenten[item.Value.Component])
                    {
                        // Silo, bunker and water slots (below 21) are always included. Additive
                        // slots are included only when the caller listed that component in
                        // Additive.
                        if (Additive.Contains(component.Id.Value) || value < 21)
                        {
                            // The amount is split evenly across the component's slots. Water is
                            // first raised by Water per mille: with Water = 50 and an amount of
                            // 200, the result is 210, and over two slots each entry gets 105. A
                            // separately dosed component has 10 added to its slot number.
                            rezept.Add(new RezeptEintrag()
                            {
                                Amount = (component.Art == Komponente.KomponenteArt.Wasser ? item.Value.Amount * (1 + ((decimal)Water / 1000)) : item.Value.Amount) / Komponenten[item.Value.Component].Count,
                                Band = item.Value.Seperate ? value + 10 : value,
                                Increment = component.SensorIncrement,
                                Name = component.Name,
                                Offset = component.SensorOffset
                            });
                        }
                    }
                }
            }

            Random rnd = new Random();

            const int CodeLength = 4096;
            byte[] Code = new byte[CodeLength];

            bool IsSecureCode = true;

            // The rotation is 0 to 6 and sits in the low bits of byte 0. Byte 0 is never rotated,
            // so the rotation stays readable after the key XOR is removed.
            byte rot = (byte)rnd.Next(0, 7);
            // Byte 0 flags: 0x80 marks a secure code with a timestamp, 0x40 marks big-endian byte
            // order, 0x10 marks this V3 layout.
            Code[0] |= rot;
            Code[0] |= (IsSecureCode ? (byte)0x80 : (byte)0x00);
            Code[0] |= (!BitConverter.IsLittleEndian ? (byte)0x40 : (byte)0x00);
            Code[0] |= 0x10;        // Neue V3 QR-Code Variante

            // Bytes 1 and 2 hold the terminal's location number, truncated to 16 bits.
            CopyToCode<ushort>((ushort)Configuration.Terminal.standortnummer, 1, ref Code);

            if (IsSecureCode)
            {
                // Bytes 3 to 6 hold the date as whole seconds since the Unix epoch. IsSecureCode
                // is fixed to true, so the year/month/day branch is not taken.
                CopyToCode<uint>((uint)date.Subtract(new DateTime(1970, 1, 1)).TotalSeconds, 3, ref Code);
            }
            else
            {
                CopyToCode<ushort>((ushort)date.Year, 3, ref Code);
                Code[5] = (byte)date.Month;
                Code[6] = (byte)date.Day;
            }


            // Bytes 7 to 10 hold the number. Byte 11 holds menge/portion rounded: menge 3 with
            // portion 0.5 gives 6.
            CopyToCode<uint>(number, 7, ref Code);
            Code[11] = (byte)Math.Round(menge / portion);



            // The variable-length part starts at byte 12, after a one-byte entry count.
            ushort pos = 12;

            Encoding Old8Bit = Encoding.GetEncoding("ISO-8859-2");
            Encoding UniCode = Encoding.Unicode;


            Code[pos++] = (byte)rezept.Count;

            foreach (var item in rezept)
            {
                // Each entry has these fields: amount times 10 times portion as ushort, slot byte,
                // offset and increment times 1000 as shorts, then the name. Example: amount 12.5
                // with portion 2 gives 250, and an offset of 0.25 gives 250.
                CopyToCode<ushort>((ushort)(item.Amount * 10 * portion), pos, ref Code); pos += 2;
                Code[pos++] = (byte)item.Band;
                CopyToCode<short>((short)(item.Offset * 1000), pos, ref Code); pos += 2;
                CopyToCode<short>((short)(item.Increment * 1000), pos, ref Code); pos += 2;

                byte[] temp = Encoding.Convert(UniCode, Old8Bit, UniCode.GetBytes(item.Name));

                Code[pos++] = (byte)(temp.Length + 1);
                for (int j = 0; j < temp.Length; j++)
                    Code[pos++] = temp[j];
                Code[pos++] = 0;
            }

            // The trailer follows the entries: mix time, then a flags byte (bit 0 atOnce, bit 1
            // variabel), then 0x02 or 0x01 telling whether a validity period follows.
            CopyToCode<ushort>((ushort)beton.Mixtime, pos, ref Code);
            pos += 2;

            byte flags = 0;
            flags |= (byte)(atOnce ? 1 : 0);
            flags |= (byte)(variabel ? 2 : 0);

            Code[pos++] = flags;

            Code[pos++] = (byte)(Configuration.Terminal.ValidTimeInQrCode ? 0x02 : 0x01);

            // menge is stored in hundredths, so 3.00 is written as 300.
            CopyToCode<ushort>((ushort)(menge * 100), pos, ref Code);
            pos += 2;

            // The validity hours are present only when the terminal enables them, so readers must
            // use the 0x02/0x01 marker to know whether these two bytes exist.
            if (Configuration.Terminal.ValidTimeInQrCode)
            {
                CopyToCode<ushort>((ushort)Configuration.Terminal.validHours, pos, ref Code);
                pos += 2;
            }


            // A fixed byte comes first, then the customer number, the order number and the
            // concrete name, each in the length, bytes, zero format.
            Code[pos++] = 2;
            byte[] temp3 = Encoding.Convert(UniCode, Old8Bit, UniCode.GetBytes(customerNumber));

            Code[pos++] = (byte)(temp3.Length + 1);
            for (int j = 0; j < temp3.Length; j++)
                Code[pos++] = temp3[j];
            Code[pos++] = 0;

            temp3 = Encoding.Convert(UniCode, Old8Bit, UniCode.GetBytes(orderNumber));

            Code[pos++] = (byte)(temp3.Length + 1);
            for (int j = 0; j < temp3.Length; j++)
                Code[pos++] = temp3[j];
            Code[pos++] = 0;


            temp3 = Encoding.Convert(UniCode, Old8Bit, UniCode.GetBytes(beton.Name));

            Code[pos++] = (byte)(temp3.Length + 1);
            for (int j = 0; j < temp3.Length; j++)
                Code[pos++] = temp3[j];
            Code[pos++] = 0;

            // The checksum XORs every byte written so far, header included. It is computed before
            // rotation and the key XOR.
            byte Checksumme = 0;
            for (int i = 0; i < pos; i++)
                Checksumme ^= Code[i];
            Code[++pos] = Checksumme;


            // The payload is trimmed to end at the checksum byte, so the rest of the 4096-byte
            // buffer is not returned.
            byte[] _Code = new byte[pos + 1];
            Array.Copy(Code, 0, _Code, 0, pos + 1);

            for (int i = 1; i < _Code.Length; i++)
                _Code[i] = Global.ROL(_Code[i], rot);

            // The key bytes repeat cyclically across the payload, including byte 0. An empty or
            // missing key leaves the rotated payload as the result.
            if (Configuration.Terminal.keyFile != null && Configuration.Terminal.keyFile.Length > 0)
            {
                byte[] file = Configuration.Terminal.keyFile;

                for (int i = 0; i < _Code.Length; i++)
                {
                    _Code[i] ^= file[i % file.Length];
                }
            }

            return _Code;
        }

        /// <summary>
        /// One recipe line for one slot. A component in two slots yields two of these, each
        /// carrying half the amount.
        /// </summary>
        class RezeptEintrag
        {
            public decimal Amount;
            public int Band;
            public decimal Increment;
            public string Name;
            public decimal Offset;
            public RezeptEintrag()
            {

            }
        }

        public enum CodeGeneration
        {
            Default, Extended,
            // The names the register uses: V1 is the default format, V2 the extended one.
            V1 = Default, V2 = Extended
        }


        /// <summary>
        /// The older format. Header byte 0 uses 0x20 instead of 0x10 for the extended layout, the
        /// number is 16 bits at bytes 7 and 8, and byte 9 holds the portion count.
        /// </summary>
        public static byte[] GenerateCode(CodeGeneration Type, Artikel produkt, decimal menge, decimal portion, ushort number, DateTime date, string orderNumber, string customerNumber, bool atOnce, bool variabel, short Water, bool Verzoegerer)
        {
            Random rnd = new Random();

            const int CodeLength = 2048;
            byte[] Code = new byte[CodeLength];

            bool IsSecureCode = true;

            // An unknown concrete returns an empty array rather than a partial code.
            Beton beton = Beton.NachId(produkt.Beton.Value);
            if (beton == null)
                return new byte[0];

            byte rot = (byte)rnd.Next(0, 7);
            Code[0] |= rot;
            Code[0] |= (IsSecureCode ? (byte)0x80 : (byte)0x00);
            Code[0] |= (!BitConverter.IsLittleEndian ? (byte)0x40 : (byte)0x00);
            Code[0] |= (Type == CodeGeneration.Extended ? (byte)0x20 : (byte)0x00);

            CopyToCode<ushort>((ushort)Configuration.Terminal.standortnummer, 1, ref Code);

            if (IsSecureCode)
            {
                CopyToCode<uint>((uint)date.Subtract(new DateTime(1970, 1, 1)).TotalSeconds, 3, ref Code);
            }
            else
            {
                CopyToCode<ushort>((ushort)date.Year, 3, ref Code);
                Code[5] = (byte)date.Month;
                Code[6] = (byte)date.Day;
            }

            CopyToCode<ushort>(number, 7, ref Code);
            Code[9] = (byte)Math.Round(menge / portion);



            ushort pos = 10;

            Encoding Old8Bit = Encoding.GetEncoding("ISO-8859-2");
            Encoding UniCode = Encoding.Unicode;

            // Extended layout: the component count sits at byte 10, followed by entries from
            // GetReciept. Each entry holds amount times portion (not times 10 as in V3), an order
            // byte and the name. The mix time comes last.
            if (Type == CodeGeneration.Extended)
            {
                Code[10] = beton.ComponentCount;
                pos++;
                foreach (var item in beton.GetReciept(Water, Verzoegerer))
                {
                    CopyToCode<ushort>((ushort)(item.Amount * portion), pos, ref Code);
                    pos += 2;
                    Code[pos++] = item.Order;
                    byte[] temp3 = Encoding.Convert(UniCode, Old8Bit, UniCode.GetBytes(item.Name));

                    Code[pos++] = (byte)(temp3.Length + 1);
                    for (int j = 0; j < temp3.Length; j++)
                        Code[pos++] = temp3[j];
                    Code[pos++] = 0;

                }
                CopyToCode<ushort>((ushort)beton.Mixtime, pos, ref Code);
                pos += 2;
            }
            else
            {
                // Default layout: five fixed ushort amounts at bytes 10 to 19, mix time at 20,
                // then a sum at 22. The sum adds the already truncated ushort amounts, so it
                // matches what a reader would add up.
                CopyToCode<ushort>((ushort)(beton.Component1 * portion), 10, ref Code);
                CopyToCode<ushort>((ushort)(beton.Component2 * portion), 12, ref Code);
                CopyToCode<ushort>((ushort)(beton.Component3 * portion), 14, ref Code);
                CopyToCode<ushort>((ushort)(beton.Component4 * portion), 16, ref Code);
                CopyToCode<ushort>((ushort)(beton.Component5 * portion), 18, ref Code);
                CopyToCode<ushort>((ushort)(beton.Mixtime), 20, ref Code);

                CopyToCode<ushort>((ushort)((ushort)(beton.Component1 * portion) + (ushort)(beton.Component2 * portion) + (ushort)(beton.Component3 * portion) + (ushort)(beton.Component4 * portion) + (ushort)(beton.Component5 * portion)), 22, ref Code);

                // pos ends at the last byte of the sum, because the writes below use
                // pre-increment.
                pos = 23;
            }

            if (Type == CodeGeneration.Extended)
            {
                byte flags = 0;
                flags |= (byte)(atOnce ? 1 : 0);
                flags |= (byte)(variabel ? 2 : 0);

                Code[pos++] = flags;

                Code[pos++] = (byte)(Configuration.Terminal.ValidTimeInQrCode ? 0x02 : 0x01);

                CopyToCode<ushort>((ushort)(menge * 100), pos, ref Code);
                pos += 2;

                if (Configuration.Terminal.ValidTimeInQrCode)
                {
                    CopyToCode<ushort>((ushort)Configuration.Terminal.validHours, pos, ref Code);
                    pos += 2;
                }


                // The same fixed byte and customer/order strings as V3. Here they appear only in
                // the extended layout.
                Code[pos++] = 2;
                byte[] temp3 = Encoding.Convert(UniCode, Old8Bit, UniCode.GetBytes(customerNumber));

                Code[pos++] = (byte)(temp3.Length + 1);
                for (int j = 0; j < temp3.Length; j++)
                    Code[pos++] = temp3[j];
                Code[pos++] = 0;

                temp3 = Encoding.Convert(UniCode, Old8Bit, UniCode.GetBytes(orderNumber));

                Code[pos++] = (byte)(temp3.Length + 1);
                for (int j = 0; j < temp3.Length; j++)
                    Code[pos++] = temp3[j];
                Code[pos++] = 0;

                // After this step pos points at the last written byte, which matches the
                // pre-increment convention that the shared code below expects.
                pos--;      // Alles erst mal um 1 nach hinten schieben
            }

            ushort posb = (ushort)(pos + 1);         // Nullbyte für Checksumme überspringen

            // The product name is written in both layouts, with the same length, bytes, zero
            // format but using pre-increment.
            byte[] temp = Encoding.Convert(UniCode, Old8Bit, UniCode.GetBytes(produkt.Name));
            Code[++pos] = (byte)(temp.Length + 1);
            for (int j = 0; j < temp.Length; j++)
                Code[++pos] = temp[j];
            Code[++pos] = 0;


            if (Type != CodeGeneration.Extended)
            {

                // The default layout adds the names of components 1, 2, 4 and 5 after the product
                // name.
                byte[] temp2 = Encoding.Convert(UniCode, Old8Bit, UniCode.GetBytes(beton.Component1Name));
                Code[++pos] = (byte)(temp2.Length + 1);
                for (int j = 0; j < temp2.Length; j++)
                    Code[++pos] = temp2[j];
                Code[++pos] = 0;

                temp2 = Encoding.Convert(UniCode, Old8Bit, UniCode.GetBytes(beton.Component2Name));
                Code[++pos] = (byte)(temp2.Length + 1);
                for (int j = 0; j < temp2.Length; j++)
                    Code[++pos] = temp2[j];
                Code[++pos] = 0;

                temp2 = Encoding.Convert(UniCode, Old8Bit, UniCode.GetBytes(beton.Component4Name));
                Code[++pos] = (byte)(temp2.Length + 1);
                for (int j = 0; j < temp2.Length; j++)
                    Code[++pos] = temp2[j];
                Code[++pos] = 0;

                temp2 = Encoding.Convert(UniCode, Old8Bit, UniCode.GetBytes(beton.Component5Name));
                Code[++pos] = (byte)(temp2.Length + 1);
                for (int j = 0; j < temp2.Length; j++)
                    Code[++pos] = temp2[j];
                Code[++pos] = 0;
            }




            if (Type != CodeGeneration.Extended)
            {
                // The default layout gets three checksums: one over the header bytes 0 to 9, one
                // over bytes 10 up to posb, and one over indices posb+1 up to pos-3 as pos stands
                // after the first two checksums are appended.
                byte Checksumme = 0;
                for (int i = 0; i < 10; i++)
                    Checksumme ^= Code[i];
                Code[++pos] = Checksumme;

                Checksumme = 0;
                for (int i = 10; i < posb; i++)
                    Checksumme ^= Code[i];
                Code[++pos] = Checksumme;

                Checksumme = 0;
                for (int i = posb + 1; i < pos - 2; i++)
                    Checksumme ^= Code[i];
                Code[++pos] = Checksumme;
            }
            else
            {
                // The extended layout gets one checksum over all bytes before pos.
                byte Checksumme = 0;
                for (int i = 0; i < pos; i++)
                    Checksumme ^= Code[i];

                Code[++pos] = Checksumme;
            }

            // The final steps match V3: trim, rotate every byte from index 1 on, then XOR with the
            // key file when one is present.
            byte[] _Code = new byte[pos + 1];
            Array.Copy(Code, 0, _Code, 0, pos + 1);

            for (int i = 1; i < _Code.Length; i++)
                _Code[i] = Global.ROL(_Code[i], rot);

            if (Configuration.Terminal.keyFile != null && Configuration.Terminal.keyFile.Length > 0)
            {
                byte[] file = Configuration.Terminal.keyFile;

                for (int i = 0; i < _Code.Length; i++)
                {
                    _Code[i] ^= file[i % file.Length];
                }
            }

            return _Code;
        }

        /// <summary>
        /// The overload is chosen by the value's type, and 2 or 4 bytes are written at offset in
        /// BitConverter order. The caller must keep offset plus the size inside the array, or an
        /// IndexOutOfRangeException is thrown.
        /// </summary>
        public static void CopyToCode<Uint16>(ushort value, int offset, ref byte[] code)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            for (int i = 0; i < bytes.Length; i++)
            {
                code[offset + i] = bytes[i];
            }
        }

        public static void CopyToCode<Uint32>(uint value, int offset, ref byte[] code)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            for (int i = 0; i < bytes.Length; i++)
            {
                code[offset + i] = bytes[i];
            }
        }

        public static void CopyToCode<Int16>(short value, int offset, ref byte[] code)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            for (int i = 0; i < bytes.Length; i++)
            {
                code[offset + i] = bytes[i];
            }
        }

    }
}
