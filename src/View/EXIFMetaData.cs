using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// Reads the shooting information that the info list shows: the EXIF data of a still, and the
    /// maker and model that a movie holds. A file without them, or no file, gives empty fields.
    /// </summary>
    public class EXIFMetaData
    {
        /// <summary>
        /// An EXIF RATIONAL value.
        /// </summary>
        public struct Rational
        {
            public uint numerator;
            public uint denominator;
        }

        /// <summary>
        /// An EXIF SRATIONAL value.
        /// </summary>
        public struct SRational
        {
            public int numerator;
            public int denominator;
        }

        /// <summary>
        /// The EXIF fields of a still; a Has flag tells that its value was found.
        /// </summary>
        public struct MetadataJpeg
        {
            public string ncMake;
            public string ncModel;
            public string ncDateTime;
            public string ncDateTimeOriginal;
            public string ncDateTimeDigitized;
            public bool HasniImageDimension;
            public uint niImageDimensionWidth;
            public uint niImageDimensionHeight;
            public bool HasnrFocalLength;
            public Rational nrFocalLength;
            public bool HasnbImageStabilization;
            public byte nbImageStabilization;
            public bool HasnrFNumber;
            public Rational nrFNumber;
            public bool HasnrExposureTime;
            public Rational nrExposureTime;
            public bool HasniSceneCaptureType;
            public uint niSceneCaptureType;
            public bool HasnsExposureBiasValue;
            public SRational nsExposureBiasValue;
            public bool HasniMeteringMode;
            public uint niMeteringMode;
            public bool HasniISOSpeedRatings;
            public uint niISOSpeedRatings;
            public string ncWhiteBalance;
            public bool HasnrGPSLatitude;
            public string ncGPSLatitudeRef;
            public Rational nrGPSLatitude1;
            public Rational nrGPSLatitude2;
            public Rational nrGPSLatitude3;
            public bool HasnrGPSLongitude;
            public string ncGPSLongitudeRef;
            public Rational nrGPSLongitude1;
            public Rational nrGPSLongitude2;
            public Rational nrGPSLongitude3;
            public bool HasnrGPSAltitude;
            public byte ncGPSAltitudeRef;
            public Rational nrGPSAltitude;
        }

        /// <summary>
        /// One value of a movie; DisplayValue stays null when the movie does not hold it.
        /// </summary>
        public struct MetadataDetail
        {
            public string DisplayValue;
        }

        /// <summary>
        /// The maker and model of a movie.
        /// </summary>
        public struct Metadata
        {
            public MetadataDetail EquipmentMake;
            public MetadataDetail CameraModel;
        }

        /// <summary>
        /// Reads the EXIF data of a still, with the white balance and vibration reduction of the
        /// camera's maker note.
        /// </summary>
        public MetadataJpeg GetEXIFMetaDataJpeg(string fileName)
        {
            MetadataJpeg data = new MetadataJpeg();
            PropertyItem[] items;
            try
            {
                using (Image image = Image.FromFile(fileName))
                {
                    items = image.PropertyItems;
                }
            }
            catch (Exception)
            {
                // No file, or not an image.
                return data;
            }

            // The ids are the EXIF tags; the GPS tags (0x0001-0x0006) come as they are.
            foreach (PropertyItem item in items)
            {
                switch (item.Id)
                {
                    case 0x010F: data.ncMake = ToText(item); break;
                    case 0x0110: data.ncModel = ToText(item); break;
                    case 0x0132: data.ncDateTime = ToText(item); break;
                    case 0x9003: data.ncDateTimeOriginal = ToText(item); break;
                    case 0x9004: data.ncDateTimeDigitized = ToText(item); break;
                    case 0xA002:
                        data.niImageDimensionWidth = ToNumber(item);
                        data.HasniImageDimension = true;
                        break;
                    case 0xA003: data.niImageDimensionHeight = ToNumber(item); break;
                    case 0x920A:
                        data.nrFocalLength = ToRational(item, 0);
                        data.HasnrFocalLength = true;
                        break;
                    case 0x829D:
                        data.nrFNumber = ToRational(item, 0);
                        data.HasnrFNumber = true;
                        break;
                    case 0x829A:
                        data.nrExposureTime = ToRational(item, 0);
                        data.HasnrExposureTime = true;
                        break;
                    case 0xA406:
                        data.niSceneCaptureType = ToNumber(item);
                        data.HasniSceneCaptureType = true;
                        break;
                    case 0x9204:
                        data.nsExposureBiasValue.numerator = BitConverter.ToInt32(item.Value, 0);
                        data.nsExposureBiasValue.denominator = BitConverter.ToInt32(item.Value, 4);
                        data.HasnsExposureBiasValue = true;
                        break;
                    case 0x9207:
                        data.niMeteringMode = ToNumber(item);
                        data.HasniMeteringMode = true;
                        break;
                    case 0x8827:
                        data.niISOSpeedRatings = ToNumber(item);
                        data.HasniISOSpeedRatings = true;
                        break;
                    case 0x927C: ReadMakerNote(item.Value, ref data); break;
                    case 0x0001: data.ncGPSLatitudeRef = ToText(item); break;
                    case 0x0002:
                        data.nrGPSLatitude1 = ToRational(item, 0);
                        data.nrGPSLatitude2 = ToRational(item, 1);
                        data.nrGPSLatitude3 = ToRational(item, 2);
                        data.HasnrGPSLatitude = true;
                        break;
                    case 0x0003: data.ncGPSLongitudeRef = ToText(item); break;
                    case 0x0004:
                        data.nrGPSLongitude1 = ToRational(item, 0);
                        data.nrGPSLongitude2 = ToRational(item, 1);
                        data.nrGPSLongitude3 = ToRational(item, 2);
                        data.HasnrGPSLongitude = true;
                        break;
                    case 0x0005: data.ncGPSAltitudeRef = item.Value[0]; break;
                    case 0x0006:
                        data.nrGPSAltitude = ToRational(item, 0);
                        data.HasnrGPSAltitude = true;
                        break;
                }
            }
            return data;
        }

        /// <summary>
        /// Reads the maker (©mak) and model (©mod) of a movie's QuickTime user data (moov/udta).
        /// </summary>
        public Metadata GetEXIFMetaDataMovie(string fileName)
        {
            Metadata data = new Metadata();
            try
            {
                using (FileStream stream = File.OpenRead(fileName))
                {
                    long start = 0;
                    long end = stream.Length;
                    if (FindBox(stream, ref start, ref end, "moov") && FindBox(stream, ref start, ref end, "udta"))
                    {
                        data.EquipmentMake.DisplayValue = ReadBoxText(stream, start, end, "\u00A9mak");
                        data.CameraModel.DisplayValue = ReadBoxText(stream, start, end, "\u00A9mod");
                    }
                }
            }
            catch (Exception)
            {
                // No file, or one that cannot be read: the fields stay empty.
            }
            return data;
        }

        private static string ToText(PropertyItem item)
        {
            return Encoding.ASCII.GetString(item.Value).TrimEnd('\0');
        }

        private static uint ToNumber(PropertyItem item)
        {
            // BYTE, SHORT or LONG
            switch (item.Type)
            {
                case 1: return item.Value[0];
                case 3: return BitConverter.ToUInt16(item.Value, 0);
                default: return BitConverter.ToUInt32(item.Value, 0);
            }
        }

        private static Rational ToRational(PropertyItem item, int index)
        {
            Rational value = new Rational();
            value.numerator = BitConverter.ToUInt32(item.Value, index * 8);
            value.denominator = BitConverter.ToUInt32(item.Value, index * 8 + 4);
            return value;
        }

        /// <summary>
        /// The camera's maker note is a 6-byte signature, 4 bytes of version and a TIFF header from which
        /// its offsets count; its tag 0x0005 is the white balance text and byte 4 of its tag
        /// 0x001F (VR info) the vibration reduction, 1 meaning on.
        /// </summary>
        private static void ReadMakerNote(byte[] note, ref MetadataJpeg data)
        {
            const int tiff = 10;
            if (note.Length < tiff + 8 || Encoding.ASCII.GetString(note, 0, 6) != "Nikon\0")
            {
                return;
            }
            bool little = note[tiff] == 'I';
            long ifd = tiff + ReadUInt(note, tiff + 4, 4, little);
            if (ifd + 2 > note.Length)
            {
                return;
            }
            uint count = ReadUInt(note, (int)ifd, 2, little);
            for (int i = 0; i < count && ifd + 14 + 12 * i <= note.Length; i++)
            {
                int entry = (int)ifd + 2 + 12 * i;
                uint tag = ReadUInt(note, entry, 2, little);
                long length = ReadUInt(note, entry + 4, 4, little);
                long at = length <= 4 ? entry + 8 : tiff + (long)ReadUInt(note, entry + 8, 4, little);
                if (at + length > note.Length)
                {
                    continue;
                }
                if (tag == 0x0005)
                {
                    data.ncWhiteBalance = Encoding.ASCII.GetString(note, (int)at, (int)length).TrimEnd('\0');
                }
                else if (tag == 0x001F && length > 4)
                {
                    data.nbImageStabilization = note[at + 4];
                    data.HasnbImageStabilization = true;
                }
            }
        }

        private static uint ReadUInt(byte[] bytes, int at, int size, bool little)
        {
            uint value = 0;
            for (int i = 0; i < size; i++)
            {
                value |= (uint)bytes[at + (little ? i : size - 1 - i)] << (8 * i);
            }
            return value;
        }

        /// <summary>
        /// Finds the box of the type between start and end and narrows them to its contents.
        /// </summary>
        private static bool FindBox(Stream stream, ref long start, ref long end, string type)
        {
            byte[] head = new byte[16];
            for (long at = start; at + 8 <= end;)
            {
                stream.Position = at;
                if (stream.Read(head, 0, 8) < 8)
                {
                    return false;
                }
                long size = ReadUInt(head, 0, 4, false);
                int headSize = 8;
                if (size == 1 && stream.Read(head, 8, 8) == 8)
                {
                    // A 64-bit size follows the type.
                    size = ((long)ReadUInt(head, 8, 4, false) << 32) | ReadUInt(head, 12, 4, false);
                    headSize = 16;
                }
                else if (size == 0)
                {
                    // The box runs to the end.
                    size = end - at;
                }
                if (size < headSize)
                {
                    return false;
                }
                if (new string(new[] { (char)head[4], (char)head[5], (char)head[6], (char)head[7] }) == type)
                {
                    start = at + headSize;
                    end = Math.Min(at + size, end);
                    return true;
                }
                at += size;
            }
            return false;
        }

        /// <summary>
        /// A user data text is its 16-bit length, a 16-bit language code and the text.
        /// </summary>
        private static string ReadBoxText(Stream stream, long start, long end, string type)
        {
            if (!FindBox(stream, ref start, ref end, type) || end - start < 4)
            {
                return null;
            }
            byte[] text = new byte[end - start];
            stream.Position = start;
            stream.Read(text, 0, text.Length);
            int length = Math.Min((text[0] << 8) | text[1], text.Length - 4);
            return Encoding.UTF8.GetString(text, 4, length);
        }
    }
}
