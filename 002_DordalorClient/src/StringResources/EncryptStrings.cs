using System.Runtime.InteropServices;
using System.Text;

namespace StringResources
{
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  internal partial class EncryptStrings
  {
    /// <summary>
    /// The shared UTF-8 byte block that every accessor slices. It must be assigned before any
    /// accessor runs. It must hold at least 11032 bytes, because the last slice, in String348,
    /// starts at 10982 and is 50 bytes long.
    /// </summary>
    internal static byte[] data;
    /// <summary>
    /// One slot per accessor, indexed by the number in the method name. It must be created with at
    /// least 349 entries before first use. A null slot means not yet decoded; any non-null value,
    /// including an empty string, is returned as is.
    /// </summary>
    internal static string[] cache;

    /// <summary>
    /// Decodes bytes [offset, offset + length) of data as UTF-8, stores the result at cache[index]
    /// and returns it. The length counts bytes, not characters, so a stored text with multi-byte
    /// characters comes back shorter than its length argument.
    /// </summary>
    private static string Decode(int index, int offset, int length)
    {
      // Encoding.UTF8 replaces malformed byte sequences with U+FFFD instead of throwing. A slice
      // that starts or ends inside a multi-byte character therefore yields replacement characters,
      // not an error. It throws if data is null or if offset + length runs past the end of data.
      string @string = Encoding.UTF8.GetString(EncryptStrings.data, offset, length);
      // The store happens after decoding, so a failed decode leaves the slot null and the next
      // call tries again. Two threads that miss at the same time may both decode, but both write
      // an equal string, so the cache stays consistent.
      EncryptStrings.cache[index] = @string;
      return @string;
    }

    /// <summary>
    /// Each accessor pairs a fixed cache index with a fixed byte slice. The slices sit back to
    /// back: each offset equals the previous offset plus the previous length. For example, String1
    /// starts at 0 + 106 = 106, and String2 starts at 106 + 180 = 286. Changing one length means
    /// shifting every later offset by the same amount.
    /// </summary>
    public static string String0() => EncryptStrings.cache[0] ?? EncryptStrings.Decode(0, 0, 106);

    public static string String1() => EncryptStrings.cache[1] ?? EncryptStrings.Decode(1, 106, 180);

    public static string String2() => EncryptStrings.cache[2] ?? EncryptStrings.Decode(2, 286, 34);

    public static string String3() => EncryptStrings.cache[3] ?? EncryptStrings.Decode(3, 320, 28);

    public static string String4() => EncryptStrings.cache[4] ?? EncryptStrings.Decode(4, 348, 40);

    public static string String5() => EncryptStrings.cache[5] ?? EncryptStrings.Decode(5, 388, 22);

    public static string String6() => EncryptStrings.cache[6] ?? EncryptStrings.Decode(6, 410, 96);

    public static string String7() => EncryptStrings.cache[7] ?? EncryptStrings.Decode(7, 506, 26);

    public static string String8() => EncryptStrings.cache[8] ?? EncryptStrings.Decode(8, 532, 80);

    public static string String9() => EncryptStrings.cache[9] ?? EncryptStrings.Decode(9, 612, 83);

    public static string String10() => EncryptStrings.cache[10] ?? EncryptStrings.Decode(10, 695, 36);

    public static string String11() => EncryptStrings.cache[11] ?? EncryptStrings.Decode(11, 731, 71);

    public static string String12() => EncryptStrings.cache[12] ?? EncryptStrings.Decode(12, 802, 120);

    public static string String13() => EncryptStrings.cache[13] ?? EncryptStrings.Decode(13, 922, 136);

    public static string String14() => EncryptStrings.cache[14] ?? EncryptStrings.Decode(14, 1058, 37);

    public static string String15() => EncryptStrings.cache[15] ?? EncryptStrings.Decode(15, 1095, 32);

    public static string String16() => EncryptStrings.cache[16] ?? EncryptStrings.Decode(16, 1127, 37);

    public static string String17() => EncryptStrings.cache[17] ?? EncryptStrings.Decode(17, 1164, 46);

    public static string String18() => EncryptStrings.cache[18] ?? EncryptStrings.Decode(18, 1210, 36);

    public static string String19() => EncryptStrings.cache[19] ?? EncryptStrings.Decode(19, 1246, 46);

    public static string String20() => EncryptStrings.cache[20] ?? EncryptStrings.Decode(20, 1292, 4);

    public static string String21() => EncryptStrings.cache[21] ?? EncryptStrings.Decode(21, 1296, 28);

    public static string String22() => EncryptStrings.cache[22] ?? EncryptStrings.Decode(22, 1324, 13);

    public static string String23() => EncryptStrings.cache[23] ?? EncryptStrings.Decode(23, 1337, 44);

    public static string String24() => EncryptStrings.cache[24] ?? EncryptStrings.Decode(24, 1381, 50);

    public static string String25() => EncryptStrings.cache[25] ?? EncryptStrings.Decode(25, 1431, 11);

    public static string String26() => EncryptStrings.cache[26] ?? EncryptStrings.Decode(26, 1442, 51);

    public static string String27() => EncryptStrings.cache[27] ?? EncryptStrings.Decode(27, 1493, 4);

    public static string String28() => EncryptStrings.cache[28] ?? EncryptStrings.Decode(28, 1497, 54);

    public static string String29() => EncryptStrings.cache[29] ?? EncryptStrings.Decode(29, 1551, 33);

    public static string String30() => EncryptStrings.cache[30] ?? EncryptStrings.Decode(30, 1584, 35);

    public static string String31() => EncryptStrings.cache[31] ?? EncryptStrings.Decode(31, 1619, 93);

    public static string String32() => EncryptStrings.cache[32] ?? EncryptStrings.Decode(32, 1712, 31);

    public static string String33() => EncryptStrings.cache[33] ?? EncryptStrings.Decode(33, 1743, 43);

    public static string String34() => EncryptStrings.cache[34] ?? EncryptStrings.Decode(34, 1786, 21);

    public static string String35() => EncryptStrings.cache[35] ?? EncryptStrings.Decode(35, 1807, 27);

    public static string String36() => EncryptStrings.cache[36] ?? EncryptStrings.Decode(36, 1834, 50);

    public static string String37() => EncryptStrings.cache[37] ?? EncryptStrings.Decode(37, 1884, 63);

    public static string String38() => EncryptStrings.cache[38] ?? EncryptStrings.Decode(38, 1947, 76);

    public static string String39() => EncryptStrings.cache[39] ?? EncryptStrings.Decode(39, 2023, 6);

    public static string String40() => EncryptStrings.cache[40] ?? EncryptStrings.Decode(40, 2029, 79);

    public static string String41() => EncryptStrings.cache[41] ?? EncryptStrings.Decode(41, 2108, 96);

    public static string String42() => EncryptStrings.cache[42] ?? EncryptStrings.Decode(42, 2204, 47);

    public static string String43() => EncryptStrings.cache[43] ?? EncryptStrings.Decode(43, 2251, 57);

    public static string String44() => EncryptStrings.cache[44] ?? EncryptStrings.Decode(44, 2308, 38);

    /// <summary>
    /// This is a one-byte slice. It decodes to a single character only if that byte is ASCII; a
    /// lone lead or continuation byte becomes U+FFFD.
    /// </summary>
    public static string String45() => EncryptStrings.cache[45] ?? EncryptStrings.Decode(45, 2346, 1);

    public static string String46() => EncryptStrings.cache[46] ?? EncryptStrings.Decode(46, 2347, 6);

    public static string String47() => EncryptStrings.cache[47] ?? EncryptStrings.Decode(47, 2353, 42);

    public static string String48() => EncryptStrings.cache[48] ?? EncryptStrings.Decode(48, 2395, 16);

    public static string String49() => EncryptStrings.cache[49] ?? EncryptStrings.Decode(49, 2411, 46);

    public static string String50() => EncryptStrings.cache[50] ?? EncryptStrings.Decode(50, 2457, 29);

    public static string String51() => EncryptStrings.cache[51] ?? EncryptStrings.Decode(51, 2486, 24);

    public static string String52() => EncryptStrings.cache[52] ?? EncryptStrings.Decode(52, 2510, 52);

    public static string String53() => EncryptStrings.cache[53] ?? EncryptStrings.Decode(53, 2562, 33);

    public static string String54() => EncryptStrings.cache[54] ?? EncryptStrings.Decode(54, 2595, 28);

    public static string String55() => EncryptStrings.cache[55] ?? EncryptStrings.Decode(55, 2623, 2);

    public static string String56() => EncryptStrings.cache[56] ?? EncryptStrings.Decode(56, 2625, 9);

    public static string String57() => EncryptStrings.cache[57] ?? EncryptStrings.Decode(57, 2634, 8);

    public static string String58() => EncryptStrings.cache[58] ?? EncryptStrings.Decode(58, 2642, 9);

    public static string String59() => EncryptStrings.cache[59] ?? EncryptStrings.Decode(59, 2651, 11);

    public static string String60() => EncryptStrings.cache[60] ?? EncryptStrings.Decode(60, 2662, 14);

    public static string String61() => EncryptStrings.cache[61] ?? EncryptStrings.Decode(61, 2676, 16);

    public static string String62() => EncryptStrings.cache[62] ?? EncryptStrings.Decode(62, 2692, 23);

    public static string String63() => EncryptStrings.cache[63] ?? EncryptStrings.Decode(63, 2715, 25);

    public static string String64() => EncryptStrings.cache[64] ?? EncryptStrings.Decode(64, 2740, 26);

    public static string String65() => EncryptStrings.cache[65] ?? EncryptStrings.Decode(65, 2766, 68);

    public static string String66() => EncryptStrings.cache[66] ?? EncryptStrings.Decode(66, 2834, 8);

    public static string String67() => EncryptStrings.cache[67] ?? EncryptStrings.Decode(67, 2842, 66);

    public static string String68() => EncryptStrings.cache[68] ?? EncryptStrings.Decode(68, 2908, 45);

    public static string String69() => EncryptStrings.cache[69] ?? EncryptStrings.Decode(69, 2953, 44);

    public static string String70() => EncryptStrings.cache[70] ?? EncryptStrings.Decode(70, 2997, 12);

    public static string String71() => EncryptStrings.cache[71] ?? EncryptStrings.Decode(71, 3009, 3);

    public static string String72() => EncryptStrings.cache[72] ?? EncryptStrings.Decode(72, 3012, 53);

    public static string String73() => EncryptStrings.cache[73] ?? EncryptStrings.Decode(73, 3065, 54);

    public static string String74() => EncryptStrings.cache[74] ?? EncryptStrings.Decode(74, 3119, 7);

    public static string String75() => EncryptStrings.cache[75] ?? EncryptStrings.Decode(75, 3126, 33);

    public static string String76() => EncryptStrings.cache[76] ?? EncryptStrings.Decode(76, 3159, 38);

    public static string String77() => EncryptStrings.cache[77] ?? EncryptStrings.Decode(77, 3197, 45);

    public static string String78() => EncryptStrings.cache[78] ?? EncryptStrings.Decode(78, 3242, 50);

    public static string String79() => EncryptStrings.cache[79] ?? EncryptStrings.Decode(79, 3292, 48);

    public static string String80() => EncryptStrings.cache[80] ?? EncryptStrings.Decode(80, 3340, 18);

    public static string String81() => EncryptStrings.cache[81] ?? EncryptStrings.Decode(81, 3358, 18);

    public static string String82() => EncryptStrings.cache[82] ?? EncryptStrings.Decode(82, 3376, 21);

    public static string String83() => EncryptStrings.cache[83] ?? EncryptStrings.Decode(83, 3397, 18);

    public static string String84() => EncryptStrings.cache[84] ?? EncryptStrings.Decode(84, 3415, 61);

    public static string String85() => EncryptStrings.cache[85] ?? EncryptStrings.Decode(85, 3476, 41);

    public static string String86() => EncryptStrings.cache[86] ?? EncryptStrings.Decode(86, 3517, 17);

    public static string String87() => EncryptStrings.cache[87] ?? EncryptStrings.Decode(87, 3534, 3);

    /// <summary>
    /// A zero-length slice decodes to an empty string. That string is non-null, so the cache still
    /// counts it as filled and it is decoded only once.
    /// </summary>
    public static string String88() => EncryptStrings.cache[88] ?? EncryptStrings.Decode(88, 3537, 0);

    /// <summary>
    /// Starts at the same offset as String88, 3537, because String88 takes no bytes. The two slices
    /// do not overlap.
    /// </summary>
    public static string String89() => EncryptStrings.cache[89] ?? EncryptStrings.Decode(89, 3537, 57);

    public static string String90() => EncryptStrings.cache[90] ?? EncryptStrings.Decode(90, 3594, 60);

    public static string String91() => EncryptStrings.cache[91] ?? EncryptStrings.Decode(91, 3654, 43);

    public static string String92() => EncryptStrings.cache[92] ?? EncryptStrings.Decode(92, 3697, 45);

    public static string String93() => EncryptStrings.cache[93] ?? EncryptStrings.Decode(93, 3742, 34);

    public static string String94() => EncryptStrings.cache[94] ?? EncryptStrings.Decode(94, 3776, 13);

    public static string String95() => EncryptStrings.cache[95] ?? EncryptStrings.Decode(95, 3789, 92);

    public static string String96() => EncryptStrings.cache[96] ?? EncryptStrings.Decode(96, 3881, 34);

    public static string String97() => EncryptStrings.cache[97] ?? EncryptStrings.Decode(97, 3915, 42);

    public static string String98() => EncryptStrings.cache[98] ?? EncryptStrings.Decode(98, 3957, 9);

    public static string String99() => EncryptStrings.cache[99] ?? EncryptStrings.Decode(99, 3966, 25);

    public static string String100() => EncryptStrings.cache[100] ?? EncryptStrings.Decode(100, 3991, 39);

    public static string String101() => EncryptStrings.cache[101] ?? EncryptStrings.Decode(101, 4030, 16);

    public static string String102() => EncryptStrings.cache[102] ?? EncryptStrings.Decode(102, 4046, 26);

    public static string String103() => EncryptStrings.cache[103] ?? EncryptStrings.Decode(103, 4072, 26);

    public static string String104() => EncryptStrings.cache[104] ?? EncryptStrings.Decode(104, 4098, 10);

    public static string String105() => EncryptStrings.cache[105] ?? EncryptStrings.Decode(105, 4108, 32);

    public static string String106() => EncryptStrings.cache[106] ?? EncryptStrings.Decode(106, 4140, 12);

    public static string String107() => EncryptStrings.cache[107] ?? EncryptStrings.Decode(107, 4152, 38);

    public static string String108() => EncryptStrings.cache[108] ?? EncryptStrings.Decode(108, 4190, 31);

    public static string String109() => EncryptStrings.cache[109] ?? EncryptStrings.Decode(109, 4221, 24);

    public static string String110() => EncryptStrings.cache[110] ?? EncryptStrings.Decode(110, 4245, 20);

    public static string String111() => EncryptStrings.cache[111] ?? EncryptStrings.Decode(111, 4265, 17);

    public static string String112() => EncryptStrings.cache[112] ?? EncryptStrings.Decode(112, 4282, 40);

    public static string String113() => EncryptStrings.cache[113] ?? EncryptStrings.Decode(113, 4322, 20);

    public static string String114() => EncryptStrings.cache[114] ?? EncryptStrings.Decode(114, 4342, 13);

    public static string String115() => EncryptStrings.cache[115] ?? EncryptStrings.Decode(115, 4355, 23);

    public static string String116() => EncryptStrings.cache[116] ?? EncryptStrings.Decode(116, 4378, 42);

    public static string String117() => EncryptStrings.cache[117] ?? EncryptStrings.Decode(117, 4420, 30);

    public static string String118() => EncryptStrings.cache[118] ?? EncryptStrings.Decode(118, 4450, 6);

    public static string String119() => EncryptStrings.cache[119] ?? EncryptStrings.Decode(119, 4456, 6);

    public static string String120() => EncryptStrings.cache[120] ?? EncryptStrings.Decode(120, 4462, 2);

    public static string String121() => EncryptStrings.cache[121] ?? EncryptStrings.Decode(121, 4464, 8);

    public static string String122() => EncryptStrings.cache[122] ?? EncryptStrings.Decode(122, 4472, 18);

    public static string String123() => EncryptStrings.cache[123] ?? EncryptStrings.Decode(123, 4490, 27);

    public static string String124() => EncryptStrings.cache[124] ?? EncryptStrings.Decode(124, 4517, 31);

    public static string String125() => EncryptStrings.cache[125] ?? EncryptStrings.Decode(125, 4548, 49);

    public static string String126() => EncryptStrings.cache[126] ?? EncryptStrings.Decode(126, 4597, 91);

    public static string String127() => EncryptStrings.cache[127] ?? EncryptStrings.Decode(127, 4688, 70);

    public static string String128() => EncryptStrings.cache[128] ?? EncryptStrings.Decode(128, 4758, 9);

    public static string String129() => EncryptStrings.cache[129] ?? EncryptStrings.Decode(129, 4767, 9);

    public static string String130() => EncryptStrings.cache[130] ?? EncryptStrings.Decode(130, 4776, 33);

    public static string String131() => EncryptStrings.cache[131] ?? EncryptStrings.Decode(131, 4809, 27);

    public static string String132() => EncryptStrings.cache[132] ?? EncryptStrings.Decode(132, 4836, 1);

    public static string String133() => EncryptStrings.cache[133] ?? EncryptStrings.Decode(133, 4837, 13);

    public static string String134() => EncryptStrings.cache[134] ?? EncryptStrings.Decode(134, 4850, 1);

    public static string String135() => EncryptStrings.cache[135] ?? EncryptStrings.Decode(135, 4851, 16);

    public static string String136() => EncryptStrings.cache[136] ?? EncryptStrings.Decode(136, 4867, 8);

    public static string String137() => EncryptStrings.cache[137] ?? EncryptStrings.Decode(137, 4875, 11);

    public static string String138() => EncryptStrings.cache[138] ?? EncryptStrings.Decode(138, 4886, 15);

    public static string String139() => EncryptStrings.cache[139] ?? EncryptStrings.Decode(139, 4901, 17);

    public static string String140() => EncryptStrings.cache[140] ?? EncryptStrings.Decode(140, 4918, 15);

    public static string String141() => EncryptStrings.cache[141] ?? EncryptStrings.Decode(141, 4933, 27);

    public static string String142() => EncryptStrings.cache[142] ?? EncryptStrings.Decode(142, 4960, 16);

    public static string String143() => EncryptStrings.cache[143] ?? EncryptStrings.Decode(143, 4976, 11);

    public static string String144() => EncryptStrings.cache[144] ?? EncryptStrings.Decode(144, 4987, 12);

    public static string String145() => EncryptStrings.cache[145] ?? EncryptStrings.Decode(145, 4999, 9);

    public static string String146() => EncryptStrings.cache[146] ?? EncryptStrings.Decode(146, 5008, 22);

    public static string String147() => EncryptStrings.cache[147] ?? EncryptStrings.Decode(147, 5030, 6);

    public static string String148() => EncryptStrings.cache[148] ?? EncryptStrings.Decode(148, 5036, 7);

    public static string String149() => EncryptStrings.cache[149] ?? EncryptStrings.Decode(149, 5043, 5);

    public static string String150() => EncryptStrings.cache[150] ?? EncryptStrings.Decode(150, 5048, 5);

    public static string String151() => EncryptStrings.cache[151] ?? EncryptStrings.Decode(151, 5053, 7);

    public static string String152() => EncryptStrings.cache[152] ?? EncryptStrings.Decode(152, 5060, 13);

    public static string String153() => EncryptStrings.cache[153] ?? EncryptStrings.Decode(153, 5073, 13);

    public static string String154() => EncryptStrings.cache[154] ?? EncryptStrings.Decode(154, 5086, 4);

    public static string String155() => EncryptStrings.cache[155] ?? EncryptStrings.Decode(155, 5090, 4);

    public static string String156() => EncryptStrings.cache[156] ?? EncryptStrings.Decode(156, 5094, 18);

    public static string String157() => EncryptStrings.cache[157] ?? EncryptStrings.Decode(157, 5112, 19);

    public static string String158() => EncryptStrings.cache[158] ?? EncryptStrings.Decode(158, 5131, 15);

    public static string String159() => EncryptStrings.cache[159] ?? EncryptStrings.Decode(159, 5146, 30);

    public static string String160() => EncryptStrings.cache[160] ?? EncryptStrings.Decode(160, 5176, 19);

    public static string String161() => EncryptStrings.cache[161] ?? EncryptStrings.Decode(161, 5195, 15);

    public static string String162() => EncryptStrings.cache[162] ?? EncryptStrings.Decode(162, 5210, 9);

    public static string String163() => EncryptStrings.cache[163] ?? EncryptStrings.Decode(163, 5219, 20);

    public static string String164() => EncryptStrings.cache[164] ?? EncryptStrings.Decode(164, 5239, 15);

    public static string String165() => EncryptStrings.cache[165] ?? EncryptStrings.Decode(165, 5254, 12);

    public static string String166() => EncryptStrings.cache[166] ?? EncryptStrings.Decode(166, 5266, 9);

    public static string String167() => EncryptStrings.cache[167] ?? EncryptStrings.Decode(167, 5275, 63);

    public static string String168() => EncryptStrings.cache[168] ?? EncryptStrings.Decode(168, 5338, 57);

    public static string String169() => EncryptStrings.cache[169] ?? EncryptStrings.Decode(169, 5395, 7);

    public static string String170() => EncryptStrings.cache[170] ?? EncryptStrings.Decode(170, 5402, 16);

    public static string String171() => EncryptStrings.cache[171] ?? EncryptStrings.Decode(171, 5418, 46);

    public static string String172() => EncryptStrings.cache[172] ?? EncryptStrings.Decode(172, 5464, 12);

    public static string String173() => EncryptStrings.cache[173] ?? EncryptStrings.Decode(173, 5476, 17);

    public static string String174() => EncryptStrings.cache[174] ?? EncryptStrings.Decode(174, 5493, 29);

    public static string String175() => EncryptStrings.cache[175] ?? EncryptStrings.Decode(175, 5522, 2);

    public static string String176() => EncryptStrings.cache[176] ?? EncryptStrings.Decode(176, 5524, 104);

    public static string String177() => EncryptStrings.cache[177] ?? EncryptStrings.Decode(177, 5628, 8);

    public static string String178() => EncryptStrings.cache[178] ?? EncryptStrings.Decode(178, 5636, 7);

    public static string String179() => EncryptStrings.cache[179] ?? EncryptStrings.Decode(179, 5643, 11);

    public static string String180() => EncryptStrings.cache[180] ?? EncryptStrings.Decode(180, 5654, 15);

    public static string String181() => EncryptStrings.cache[181] ?? EncryptStrings.Decode(181, 5669, 40);

    public static string String182() => EncryptStrings.cache[182] ?? EncryptStrings.Decode(182, 5709, 34);

    public static string String183() => EncryptStrings.cache[183] ?? EncryptStrings.Decode(183, 5743, 36);

    public static string String184() => EncryptStrings.cache[184] ?? EncryptStrings.Decode(184, 5779, 30);

    public static string String185() => EncryptStrings.cache[185] ?? EncryptStrings.Decode(185, 5809, 14);

    public static string String186() => EncryptStrings.cache[186] ?? EncryptStrings.Decode(186, 5823, 9);

    public static string String187() => EncryptStrings.cache[187] ?? EncryptStrings.Decode(187, 5832, 51);

    public static string String188() => EncryptStrings.cache[188] ?? EncryptStrings.Decode(188, 5883, 12);

    public static string String189() => EncryptStrings.cache[189] ?? EncryptStrings.Decode(189, 5895, 54);

    public static string String190() => EncryptStrings.cache[190] ?? EncryptStrings.Decode(190, 5949, 10);

    public static string String191() => EncryptStrings.cache[191] ?? EncryptStrings.Decode(191, 5959, 52);

    public static string String192() => EncryptStrings.cache[192] ?? EncryptStrings.Decode(192, 6011, 26);

    public static string String193() => EncryptStrings.cache[193] ?? EncryptStrings.Decode(193, 6037, 47);

    public static string String194() => EncryptStrings.cache[194] ?? EncryptStrings.Decode(194, 6084, 7);

    public static string String195() => EncryptStrings.cache[195] ?? EncryptStrings.Decode(195, 6091, 18);

    public static string String196() => EncryptStrings.cache[196] ?? EncryptStrings.Decode(196, 6109, 1);

    public static string String197() => EncryptStrings.cache[197] ?? EncryptStrings.Decode(197, 6110, 22);

    public static string String198() => EncryptStrings.cache[198] ?? EncryptStrings.Decode(198, 6132, 15);

    public static string String199() => EncryptStrings.cache[199] ?? EncryptStrings.Decode(199, 6147, 20);

    /// <summary>
    /// String200 through String286 are all 36 bytes long, so their offsets advance by exactly 36
    /// each time. For example, String200 is at 6167, String201 at 6203, and String286 at 6167 + 86
    /// × 36 = 9263. String287 then follows at 9263 + 36 = 9299.
    /// </summary>
    public static string String200() => EncryptStrings.cache[200] ?? EncryptStrings.Decode(200, 6167, 36);

    public static string String201() => EncryptStrings.cache[201] ?? EncryptStrings.Decode(201, 6203, 36);

    public static string String202() => EncryptStrings.cache[202] ?? EncryptStrings.Decode(202, 6239, 36);

    public static string String203() => EncryptStrings.cache[203] ?? EncryptStrings.Decode(203, 6275, 36);

    public static string String204() => EncryptStrings.cache[204] ?? EncryptStrings.Decode(204, 6311, 36);

    public static string String205() => EncryptStrings.cache[205] ?? EncryptStrings.Decode(205, 6347, 36);

    public static string String206() => EncryptStrings.cache[206] ?? EncryptStrings.Decode(206, 6383, 36);

    public static string String207() => EncryptStrings.cache[207] ?? EncryptStrings.Decode(207, 6419, 36);

    public static string String208() => EncryptStrings.cache[208] ?? EncryptStrings.Decode(208, 6455, 36);

    public static string String209() => EncryptStrings.cache[209] ?? EncryptStrings.Decode(209, 6491, 36);

    public static string String210() => EncryptStrings.cache[210] ?? EncryptStrings.Decode(210, 6527, 36);

    public static string String211() => EncryptStrings.cache[211] ?? EncryptStrings.Decode(211, 6563, 36);

    public static string String212() => EncryptStrings.cache[212] ?? EncryptStrings.Decode(212, 6599, 36);

    public static string String213() => EncryptStrings.cache[213] ?? EncryptStrings.Decode(213, 6635, 36);

    public static string String214() => EncryptStrings.cache[214] ?? EncryptStrings.Decode(214, 6671, 36);

    public static string String215() => EncryptStrings.cache[215] ?? EncryptStrings.Decode(215, 6707, 36);

    public static string String216() => EncryptStrings.cache[216] ?? EncryptStrings.Decode(216, 6743, 36);

    public static string String217() => EncryptStrings.cache[217] ?? EncryptStrings.Decode(217, 6779, 36);

    public static string String218() => EncryptStrings.cache[218] ?? EncryptStrings.Decode(218, 6815, 36);

    public static string String219() => EncryptStrings.cache[219] ?? EncryptStrings.Decode(219, 6851, 36);

    public static string String220() => EncryptStrings.cache[220] ?? EncryptStrings.Decode(220, 6887, 36);

    public static string String221() => EncryptStrings.cache[221] ?? EncryptStrings.Decode(221, 6923, 36);

    public static string String222() => EncryptStrings.cache[222] ?? EncryptStrings.Decode(222, 6959, 36);

    public static string String223() => EncryptStrings.cache[223] ?? EncryptStrings.Decode(223, 6995, 36);

    public static string String224() => EncryptStrings.cache[224] ?? EncryptStrings.Decode(224, 7031, 36);

    public static string String225() => EncryptStrings.cache[225] ?? EncryptStrings.Decode(225, 7067, 36);

    public static string String226() => EncryptStrings.cache[226] ?? EncryptStrings.Decode(226, 7103, 36);

    public static string String227() => EncryptStrings.cache[227] ?? EncryptStrings.Decode(227, 7139, 36);

    public static string String228() => EncryptStrings.cache[228] ?? EncryptStrings.Decode(228, 7175, 36);

    public static string String229() => EncryptStrings.cache[229] ?? EncryptStrings.Decode(229, 7211, 36);

    public static string String230() => EncryptStrings.cache[230] ?? EncryptStrings.Decode(230, 7247, 36);

    public static string String231() => EncryptStrings.cache[231] ?? EncryptStrings.Decode(231, 7283, 36);

    public static string String232() => EncryptStrings.cache[232] ?? EncryptStrings.Decode(232, 7319, 36);

    public static string String233() => EncryptStrings.cache[233] ?? EncryptStrings.Decode(233, 7355, 36);

    public static string String234() => EncryptStrings.cache[234] ?? EncryptStrings.Decode(234, 7391, 36);

    public static string String235() => EncryptStrings.cache[235] ?? EncryptStrings.Decode(235, 7427, 36);

    public static string String236() => EncryptStrings.cache[236] ?? EncryptStrings.Decode(236, 7463, 36);

    public static string String237() => EncryptStrings.cache[237] ?? EncryptStrings.Decode(237, 7499, 36);

    public static string String238() => EncryptStrings.cache[238] ?? EncryptStrings.Decode(238, 7535, 36);

    public static string String239() => EncryptStrings.cache[239] ?? EncryptStrings.Decode(239, 7571, 36);

    public static string String240() => EncryptStrings.cache[240] ?? EncryptStrings.Decode(240, 7607, 36);

    public static string String241() => EncryptStrings.cache[241] ?? EncryptStrings.Decode(241, 7643, 36);

    public static string String242() => EncryptStrings.cache[242] ?? EncryptStrings.Decode(242, 7679, 36);

    public static string String243() => EncryptStrings.cache[243] ?? EncryptStrings.Decode(243, 7715, 36);

    public static string String244() => EncryptStrings.cache[244] ?? EncryptStrings.Decode(244, 7751, 36);

    public static string String245() => EncryptStrings.cache[245] ?? EncryptStrings.Decode(245, 7787, 36);

    public static string String246() => EncryptStrings.cache[246] ?? EncryptStrings.Decode(246, 7823, 36);

    public static string String247() => EncryptStrings.cache[247] ?? EncryptStrings.Decode(247, 7859, 36);

    public static string String248() => EncryptStrings.cache[248] ?? EncryptStrings.Decode(248, 7895, 36);

    public static string String249() => EncryptStrings.cache[249] ?? EncryptStrings.Decode(249, 7931, 36);

    public static string String250() => EncryptStrings.cache[250] ?? EncryptStrings.Decode(250, 7967, 36);

    public static string String251() => EncryptStrings.cache[251] ?? EncryptStrings.Decode(251, 8003, 36);

    public static string String252() => EncryptStrings.cache[252] ?? EncryptStrings.Decode(252, 8039, 36);

    public static string String253() => EncryptStrings.cache[253] ?? EncryptStrings.Decode(253, 8075, 36);

    public static string String254() => EncryptStrings.cache[254] ?? EncryptStrings.Decode(254, 8111, 36);

    public static string String255() => EncryptStrings.cache[255] ?? EncryptStrings.Decode(255, 8147, 36);

    public static string String256() => EncryptStrings.cache[256] ?? EncryptStrings.Decode(256, 8183, 36);

    public static string String257() => EncryptStrings.cache[257] ?? EncryptStrings.Decode(257, 8219, 36);

    public static string String258() => EncryptStrings.cache[258] ?? EncryptStrings.Decode(258, 8255, 36);

    public static string String259() => EncryptStrings.cache[259] ?? EncryptStrings.Decode(259, 8291, 36);

    public static string String260() => EncryptStrings.cache[260] ?? EncryptStrings.Decode(260, 8327, 36);

    public static string String261() => EncryptStrings.cache[261] ?? EncryptStrings.Decode(261, 8363, 36);

    public static string String262() => EncryptStrings.cache[262] ?? EncryptStrings.Decode(262, 8399, 36);

    public static string String263() => EncryptStrings.cache[263] ?? EncryptStrings.Decode(263, 8435, 36);

    public static string String264() => EncryptStrings.cache[264] ?? EncryptStrings.Decode(264, 8471, 36);

    public static string String265() => EncryptStrings.cache[265] ?? EncryptStrings.Decode(265, 8507, 36);

    public static string String266() => EncryptStrings.cache[266] ?? EncryptStrings.Decode(266, 8543, 36);

    public static string String267() => EncryptStrings.cache[267] ?? EncryptStrings.Decode(267, 8579, 36);

    public static string String268() => EncryptStrings.cache[268] ?? EncryptStrings.Decode(268, 8615, 36);

    public static string String269() => EncryptStrings.cache[269] ?? EncryptStrings.Decode(269, 8651, 36);

    public static string String270() => EncryptStrings.cache[270] ?? EncryptStrings.Decode(270, 8687, 36);

    public static string String271() => EncryptStrings.cache[271] ?? EncryptStrings.Decode(271, 8723, 36);

    public static string String272() => EncryptStrings.cache[272] ?? EncryptStrings.Decode(272, 8759, 36);

    public static string String273() => EncryptStrings.cache[273] ?? EncryptStrings.Decode(273, 8795, 36);

    public static string String274() => EncryptStrings.cache[274] ?? EncryptStrings.Decode(274, 8831, 36);

    public static string String275() => EncryptStrings.cache[275] ?? EncryptStrings.Decode(275, 8867, 36);

    public static string String276() => EncryptStrings.cache[276] ?? EncryptStrings.Decode(276, 8903, 36);

    public static string String277() => EncryptStrings.cache[277] ?? EncryptStrings.Decode(277, 8939, 36);

    public static string String278() => EncryptStrings.cache[278] ?? EncryptStrings.Decode(278, 8975, 36);

    public static string String279() => EncryptStrings.cache[279] ?? EncryptStrings.Decode(279, 9011, 36);

    public static string String280() => EncryptStrings.cache[280] ?? EncryptStrings.Decode(280, 9047, 36);

    public static string String281() => EncryptStrings.cache[281] ?? EncryptStrings.Decode(281, 9083, 36);

    public static string String282() => EncryptStrings.cache[282] ?? EncryptStrings.Decode(282, 9119, 36);

    public static string String283() => EncryptStrings.cache[283] ?? EncryptStrings.Decode(283, 9155, 36);

    public static string String284() => EncryptStrings.cache[284] ?? EncryptStrings.Decode(284, 9191, 36);

    public static string String285() => EncryptStrings.cache[285] ?? EncryptStrings.Decode(285, 9227, 36);

    public static string String286() => EncryptStrings.cache[286] ?? EncryptStrings.Decode(286, 9263, 36);

    public static string String287() => EncryptStrings.cache[287] ?? EncryptStrings.Decode(287, 9299, 48);

    public static string String288() => EncryptStrings.cache[288] ?? EncryptStrings.Decode(288, 9347, 10);

    public static string String289() => EncryptStrings.cache[289] ?? EncryptStrings.Decode(289, 9357, 7);

    public static string String290() => EncryptStrings.cache[290] ?? EncryptStrings.Decode(290, 9364, 131);

    public static string String291() => EncryptStrings.cache[291] ?? EncryptStrings.Decode(291, 9495, 16);

    public static string String292() => EncryptStrings.cache[292] ?? EncryptStrings.Decode(292, 9511, 25);

    public static string String293() => EncryptStrings.cache[293] ?? EncryptStrings.Decode(293, 9536, 83);

    public static string String294() => EncryptStrings.cache[294] ?? EncryptStrings.Decode(294, 9619, 66);

    public static string String295() => EncryptStrings.cache[295] ?? EncryptStrings.Decode(295, 9685, 59);

    public static string String296() => EncryptStrings.cache[296] ?? EncryptStrings.Decode(296, 9744, 1);

    public static string String297() => EncryptStrings.cache[297] ?? EncryptStrings.Decode(297, 9745, 12);

    public static string String298() => EncryptStrings.cache[298] ?? EncryptStrings.Decode(298, 9757, 55);

    public static string String299() => EncryptStrings.cache[299] ?? EncryptStrings.Decode(299, 9812, 20);

    public static string String300() => EncryptStrings.cache[300] ?? EncryptStrings.Decode(300, 9832, 63);

    public static string String301() => EncryptStrings.cache[301] ?? EncryptStrings.Decode(301, 9895, 14);

    public static string String302() => EncryptStrings.cache[302] ?? EncryptStrings.Decode(302, 9909, 88);

    public static string String303() => EncryptStrings.cache[303] ?? EncryptStrings.Decode(303, 9997, 68);

    /// <summary>
    /// This is the longest slice, at 166 bytes. The next one starts at 10065 + 166 = 10231.
    /// </summary>
    public static string String304() => EncryptStrings.cache[304] ?? EncryptStrings.Decode(304, 10065, 166);

    public static string String305() => EncryptStrings.cache[305] ?? EncryptStrings.Decode(305, 10231, 16);

    public static string String306() => EncryptStrings.cache[306] ?? EncryptStrings.Decode(306, 10247, 11);

    public static string String307() => EncryptStrings.cache[307] ?? EncryptStrings.Decode(307, 10258, 10);

    public static string String308() => EncryptStrings.cache[308] ?? EncryptStrings.Decode(308, 10268, 13);

    public static string String309() => EncryptStrings.cache[309] ?? EncryptStrings.Decode(309, 10281, 18);

    public static string String310() => EncryptStrings.cache[310] ?? EncryptStrings.Decode(310, 10299, 16);

    public static string String311() => EncryptStrings.cache[311] ?? EncryptStrings.Decode(311, 10315, 98);

    public static string String312() => EncryptStrings.cache[312] ?? EncryptStrings.Decode(312, 10413, 8);

    public static string String313() => EncryptStrings.cache[313] ?? EncryptStrings.Decode(313, 10421, 8);

    public static string String314() => EncryptStrings.cache[314] ?? EncryptStrings.Decode(314, 10429, 7);

    public static string String315() => EncryptStrings.cache[315] ?? EncryptStrings.Decode(315, 10436, 7);

    public static string String316() => EncryptStrings.cache[316] ?? EncryptStrings.Decode(316, 10443, 4);

    public static string String317() => EncryptStrings.cache[317] ?? EncryptStrings.Decode(317, 10447, 12);

    public static string String318() => EncryptStrings.cache[318] ?? EncryptStrings.Decode(318, 10459, 9);

    public static string String319() => EncryptStrings.cache[319] ?? EncryptStrings.Decode(319, 10468, 11);

    public static string String320() => EncryptStrings.cache[320] ?? EncryptStrings.Decode(320, 10479, 12);

    public static string String321() => EncryptStrings.cache[321] ?? EncryptStrings.Decode(321, 10491, 65);

    public static string String322() => EncryptStrings.cache[322] ?? EncryptStrings.Decode(322, 10556, 5);

    public static string String323() => EncryptStrings.cache[323] ?? EncryptStrings.Decode(323, 10561, 1);

    public static string String324() => EncryptStrings.cache[324] ?? EncryptStrings.Decode(324, 10562, 2);

    public static string String325() => EncryptStrings.cache[325] ?? EncryptStrings.Decode(325, 10564, 1);

    public static string String326() => EncryptStrings.cache[326] ?? EncryptStrings.Decode(326, 10565, 3);

    public static string String327() => EncryptStrings.cache[327] ?? EncryptStrings.Decode(327, 10568, 2);

    public static string String328() => EncryptStrings.cache[328] ?? EncryptStrings.Decode(328, 10570, 22);

    public static string String329() => EncryptStrings.cache[329] ?? EncryptStrings.Decode(329, 10592, 31);

    public static string String330() => EncryptStrings.cache[330] ?? EncryptStrings.Decode(330, 10623, 16);

    public static string String331() => EncryptStrings.cache[331] ?? EncryptStrings.Decode(331, 10639, 17);

    public static string String332() => EncryptStrings.cache[332] ?? EncryptStrings.Decode(332, 10656, 31);

    public static string String333() => EncryptStrings.cache[333] ?? EncryptStrings.Decode(333, 10687, 54);

    public static string String334() => EncryptStrings.cache[334] ?? EncryptStrings.Decode(334, 10741, 7);

    public static string String335() => EncryptStrings.cache[335] ?? EncryptStrings.Decode(335, 10748, 13);

    public static string String336() => EncryptStrings.cache[336] ?? EncryptStrings.Decode(336, 10761, 6);

    public static string String337() => EncryptStrings.cache[337] ?? EncryptStrings.Decode(337, 10767, 6);

    public static string String338() => EncryptStrings.cache[338] ?? EncryptStrings.Decode(338, 10773, 10);

    public static string String339() => EncryptStrings.cache[339] ?? EncryptStrings.Decode(339, 10783, 12);

    public static string String340() => EncryptStrings.cache[340] ?? EncryptStrings.Decode(340, 10795, 5);

    public static string String341() => EncryptStrings.cache[341] ?? EncryptStrings.Decode(341, 10800, 12);

    public static string String342() => EncryptStrings.cache[342] ?? EncryptStrings.Decode(342, 10812, 14);

    public static string String343() => EncryptStrings.cache[343] ?? EncryptStrings.Decode(343, 10826, 17);

    public static string String344() => EncryptStrings.cache[344] ?? EncryptStrings.Decode(344, 10843, 4);

    public static string String345() => EncryptStrings.cache[345] ?? EncryptStrings.Decode(345, 10847, 12);

    public static string String346() => EncryptStrings.cache[346] ?? EncryptStrings.Decode(346, 10859, 72);

    public static string String347() => EncryptStrings.cache[347] ?? EncryptStrings.Decode(347, 10931, 51);

    /// <summary>
    /// This is the last slice, and it sets the minimum sizes: data needs 10982 + 50 = 11032 bytes,
    /// and cache needs 349 slots for indexes 0 through 348. Adding an accessor means placing it at
    /// offset 11032 and enlarging both arrays.
    /// </summary>
    public static string String348() => EncryptStrings.cache[348] ?? EncryptStrings.Decode(348, 10982, 50);
  }
}
