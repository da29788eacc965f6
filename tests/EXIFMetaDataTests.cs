/*
 * Builds JPEG and MP4 files byte by byte in the temp folder and checks what EXIFMetaData reads
 * back from them. For stills, Ifd writes little-endian TIFF directories into one byte list at
 * fixed offsets, and the test chains IFD0 to an Exif IFD and a GPS IFD through pointer tags. Jpeg
 * then places that block in an APP1 segment in front of a bitmap encoded by System.Drawing. For
 * movies, Box nests ISO base media boxes so that maker and model sit in moov/udta.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using KeyMissionUtility.View;
using Xunit;

namespace KeyMissionUtility.Tests
{
    public class EXIFMetaDataTests
    {
        private static byte[] Text(string s) { return Encoding.ASCII.GetBytes(s + "\0"); }

        /// <summary>
        /// Values are truncated to 16 bits and written in machine order, which matches the "II"
        /// headers on little-endian hosts.
        /// </summary>
        private static byte[] Words(params int[] v) { return v.SelectMany(x => BitConverter.GetBytes((ushort)x)).ToArray(); }

        /// <summary>
        /// The cast to uint turns -1 into 0xFFFFFFFF, the stored form of the signed rational -1/3.
        /// </summary>
        private static byte[] Longs(params long[] v) { return v.SelectMany(x => BitConverter.GetBytes((uint)x)).ToArray(); }

        /// <summary>
        /// Writes a little-endian TIFF IFD at the offset, values longer than 4 bytes after it.
        /// </summary>
        private static void Ifd(List<byte> tiff, int at, params Tuple<int, int, byte[]>[] entries)
        {
            // Bytes per component, indexed by TIFF type: BYTE, ASCII and UNDEFINED 1, SHORT 2,
            // LONG 4, RATIONAL and SRATIONAL 8; the zero slots are types these tests never write.
            int[] unit = { 0, 1, 1, 2, 4, 8, 0, 1, 0, 0, 8 };
            while (tiff.Count < at) tiff.Add(0);
            // Values start after the 2-byte count, 12 bytes per entry and the 4-byte next-IFD
            // offset; IFD0 with 5 entries at 8 gives 8 + 2 + 60 + 4 = 74.
            int data = at + 2 + 12 * entries.Length + 4;
            var values = new List<byte>();
            tiff.AddRange(Words(entries.Length));
            foreach (var e in entries)
            {
                tiff.AddRange(Words(e.Item1, e.Item2));
                // The count is in components, not bytes: Longs(2, 500) under type 5 is one
                // rational, and Text("MAKER") is six characters including its NUL.
                tiff.AddRange(Longs(e.Item3.Length / unit[e.Item2]));
                // Values of up to 4 bytes sit in the entry itself, zero-padded, so Words(200)
                // becomes 200 followed by two zero bytes.
                if (e.Item3.Length <= 4)
                {
                    tiff.AddRange(e.Item3.Concat(new byte[4 - e.Item3.Length]));
                }
                else
                {
                    // Offsets count from the start of the list, which is the TIFF header, as EXIF
                    // offsets do.
                    tiff.AddRange(Longs(data + values.Count));
                    values.AddRange(e.Item3);
                }
            }
            tiff.AddRange(Longs(0));
            tiff.AddRange(values);
        }

        private static Tuple<int, int, byte[]> E(int tag, int type, byte[] value) { return Tuple.Create(tag, type, value); }

        private static string Jpeg(byte[] exif)
        {
            byte[] plain;
            using (var bitmap = new Bitmap(16, 8))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Jpeg);
                plain = stream.ToArray();
            }
            var jpeg = new List<byte> { 0xFF, 0xD8 };
            if (exif != null)
            {
                // The APP1 length is big-endian and counts its own two bytes and the six-byte Exif
                // header but not the marker, so a 100-byte block gives 108.
                int length = 2 + 6 + exif.Length;
                jpeg.AddRange(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length });
                jpeg.AddRange(Encoding.ASCII.GetBytes("Exif\0\0"));
                jpeg.AddRange(exif);
            }
            // Dropping the encoder's two-byte SOI keeps a single SOI at the front, with APP1
            // directly after it.
            jpeg.AddRange(plain.Skip(2));
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".JPG");
            File.WriteAllBytes(path, jpeg.ToArray());
            return path;
        }

        [Fact]
        public void StillGivesTheFieldsTheInfoListShows()
        {
            // The maker note is the text prefix, two version bytes and two zero bytes, followed by
            // its own TIFF header at byte 10 whose first IFD is at offset 8.
            var note = new List<byte>(Encoding.ASCII.GetBytes("Nikon\0\x02\x10\0\0II*\0"));
            note.AddRange(Longs(8));
            // The inner list starts at that header, so Ifd's offsets count from byte 10 of the
            // note rather than from the outer TIFF header.
            var inner = new List<byte>(note.Skip(10));
            // The test expects the white balance back as SUNNY after trimming, and the byte after
            // the four-character version in tag 0x001F back as nbImageStabilization 1.
            Ifd(inner, 8, E(0x0005, 2, Text("SUNNY       ")), E(0x001F, 7, Encoding.ASCII.GetBytes("0100\x01\0\0\0")));
            byte[] makerNote = note.Take(10).Concat(inner).ToArray();

            var tiff = new List<byte>(Encoding.ASCII.GetBytes("II*\0"));
            tiff.AddRange(Longs(8));
            Ifd(tiff, 8, E(0x010F, 2, Text("MAKER")), E(0x0110, 2, Text("MODEL")),
                E(0x0132, 2, Text("2020:01:02 03:04:05")), E(0x8769, 4, Longs(200)), E(0x8825, 4, Longs(600)));
            // IFD0 and its values end at 106, so the Exif IFD at 200 follows a zero-filled gap;
            // its own values end at 491, before the GPS IFD at 600.
            Ifd(tiff, 200, E(0x829A, 5, Longs(2, 500)), E(0x829D, 5, Longs(28, 10)), E(0x8827, 3, Words(200)),
                E(0x9003, 2, Text("2020:01:02 03:04:06")), E(0x9004, 2, Text("2020:01:02 03:04:07")),
                E(0x9204, 10, Longs(-1, 3)), E(0x9207, 3, Words(5)), E(0x920A, 5, Longs(45, 10)),
                E(0x927C, 7, makerNote), E(0xA002, 4, Longs(3840)), E(0xA003, 4, Longs(1920)), E(0xA406, 3, Words(2)));
            Ifd(tiff, 600, E(0x0001, 2, Text("N")), E(0x0002, 5, Longs(35, 1, 4130, 100, 1234, 100)),
                E(0x0003, 2, Text("W")), E(0x0004, 5, Longs(139, 1, 4, 1, 5, 1)),
                E(0x0005, 1, new byte[] { 1 }), E(0x0006, 5, Longs(1234, 10)));
            string path = Jpeg(tiff.ToArray());

            EXIFMetaData.MetadataJpeg exif = new EXIFMetaData().GetEXIFMetaDataJpeg(path);
            // The file is deleted before the assertions, so a failing assertion does not leave it
            // behind.
            File.Delete(path);

            Assert.Equal("MAKER", exif.ncMake);
            Assert.Equal("MODEL", exif.ncModel);
            Assert.Equal("2020:01:02 03:04:05", exif.ncDateTime);
            Assert.Equal("2020:01:02 03:04:06", exif.ncDateTimeOriginal);
            Assert.Equal("2020:01:02 03:04:07", exif.ncDateTimeDigitized);
            Assert.True(exif.HasniImageDimension);
            Assert.Equal(3840u, exif.niImageDimensionWidth);
            Assert.Equal(1920u, exif.niImageDimensionHeight);
            Assert.True(exif.HasnrFocalLength && exif.HasnrFNumber && exif.HasnrExposureTime);
            // Rationals come back unreduced, so 28/10 stays 28 and 10 rather than 14 and 5.
            Assert.Equal(new[] { 45u, 10u, 28u, 10u, 2u, 500u }, new[] { exif.nrFocalLength.numerator, exif.nrFocalLength.denominator,
                exif.nrFNumber.numerator, exif.nrFNumber.denominator, exif.nrExposureTime.numerator, exif.nrExposureTime.denominator });
            Assert.True(exif.HasnsExposureBiasValue);
            Assert.Equal(-1, exif.nsExposureBiasValue.numerator);
            Assert.Equal(3, exif.nsExposureBiasValue.denominator);
            Assert.True(exif.HasniSceneCaptureType && exif.HasniMeteringMode && exif.HasniISOSpeedRatings);
            Assert.Equal(new[] { 2u, 5u, 200u }, new[] { exif.niSceneCaptureType, exif.niMeteringMode, exif.niISOSpeedRatings });
            Assert.Equal("SUNNY", exif.ncWhiteBalance.Trim());
            Assert.True(exif.HasnbImageStabilization);
            Assert.Equal(1, exif.nbImageStabilization);
            Assert.True(exif.HasnrGPSLatitude && exif.HasnrGPSLongitude && exif.HasnrGPSAltitude);
            Assert.Equal("N", exif.ncGPSLatitudeRef);
            Assert.Equal(new[] { 35u, 1u, 4130u, 100u, 1234u, 100u }, new[] { exif.nrGPSLatitude1.numerator, exif.nrGPSLatitude1.denominator,
                exif.nrGPSLatitude2.numerator, exif.nrGPSLatitude2.denominator, exif.nrGPSLatitude3.numerator, exif.nrGPSLatitude3.denominator });
            Assert.Equal("W", exif.ncGPSLongitudeRef);
            Assert.Equal(139u, exif.nrGPSLongitude1.numerator);
            Assert.Equal(5u, exif.nrGPSLongitude3.numerator);
            Assert.Equal(1, exif.ncGPSAltitudeRef);
            Assert.Equal(1234u, exif.nrGPSAltitude.numerator);
            Assert.Equal(10u, exif.nrGPSAltitude.denominator);
        }

        [Fact]
        public void StillWithoutExifOrNoFileGivesEmptyFields()
        {
            string path = Jpeg(null);
            EXIFMetaData.MetadataJpeg exif = new EXIFMetaData().GetEXIFMetaDataJpeg(path);
            File.Delete(path);

            // Without an APP1 segment, strings stay null and every Has flag stays false; an empty
            // path gives a null make instead of an exception.
            Assert.Null(exif.ncMake);
            Assert.Null(exif.ncDateTime);
            Assert.Null(exif.ncWhiteBalance);
            Assert.False(exif.HasnrFNumber || exif.HasnbImageStabilization || exif.HasnrGPSLatitude || exif.HasniImageDimension);
            Assert.Null(new EXIFMetaData().GetEXIFMetaDataJpeg(string.Empty).ncMake);
        }

        private static byte[] Box(string type, params byte[][] content)
        {
            byte[] body = content.SelectMany(b => b).ToArray();
            // Box sizes are big-endian and include the 8-byte header; reversing BitConverter's
            // little-endian bytes gives Box("ftyp", "isom") the size 00 00 00 0C.
            byte[] size = BitConverter.GetBytes(8 + body.Length).Reverse().ToArray();
            return size.Concat(type.Select(c => (byte)c)).Concat(body).ToArray();
        }

        private static byte[] UserText(string text)
        {
            // A user-data text item is a big-endian 16-bit length, two more bytes, then the text;
            // the high length byte is always 0, so text must stay under 256 characters.
            return new byte[] { 0, (byte)text.Length, 0x15, 0xC7 }.Concat(Encoding.ASCII.GetBytes(text)).ToArray();
        }

        [Fact]
        public void MovieGivesMakerAndModelOfItsUserData()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".MP4");
            // The 64-byte mdat between ftyp and moov puts udta behind a box that holds no
            // metadata.
            File.WriteAllBytes(path, Box("ftyp", Encoding.ASCII.GetBytes("isom")).Concat(Box("mdat", new byte[64]))
                .Concat(Box("moov", Box("mvhd", new byte[8]), Box("udta", Box("\u00A9mak", UserText("MAKER")), Box("\u00A9mod", UserText("MODEL"))))).ToArray());
            EXIFMetaData.Metadata movie = new EXIFMetaData().GetEXIFMetaDataMovie(path);
            Assert.Equal("MAKER", movie.EquipmentMake.DisplayValue);
            Assert.Equal("MODEL", movie.CameraModel.DisplayValue);

            // A moov without udta leaves both DisplayValue fields null.
            File.WriteAllBytes(path, Box("ftyp", Encoding.ASCII.GetBytes("isom")).Concat(Box("moov", Box("mvhd", new byte[8]))).ToArray());
            movie = new EXIFMetaData().GetEXIFMetaDataMovie(path);
            File.Delete(path);
            Assert.Null(movie.EquipmentMake.DisplayValue);
            Assert.Null(movie.CameraModel.DisplayValue);
        }
    }
}
