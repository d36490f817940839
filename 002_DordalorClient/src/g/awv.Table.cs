#pragma warning disable 1591
using System.Globalization;

namespace g
{
    /// <summary>
    /// The part of the hidden string table that awv.cs lacks: its data is not in the sources, so each
    /// entry is a placeholder made from its index alone. The accessors below are the ones the code
    /// calls that awv.cs does not hold; their offsets are unknown, hence start and length 0.
    /// </summary>
    internal partial class awv
    {
        /// <summary>
        /// Holds 4759 entries, indices 0 to 4758. An accessor with an index outside that range
        /// throws IndexOutOfRangeException. An entry stays null until its accessor first runs.
        /// </summary>
        private static readonly string[] ipx = new string[4759];

        /// <summary>
        /// start and length are not read. The value depends only on index.
        /// </summary>
        private static string ipy(int index, int start, int length)
        {
            // The value is "awv" followed by the index in invariant-culture digits; for example,
            // index 69 gives "awv69". It is stored in ipx before being returned, so later calls
            // read it from there.
            return ipx[index] = "awv" + index.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Every accessor below follows the same pattern: return the stored entry at its fixed
        /// index, or build and store it on first use. Repeated calls return the same string
        /// instance.
        /// </summary>
        public static string itj()
        {
            return ipx[69] ?? ipy(69, 0, 0);
        }

        public static string iuw()
        {
            return ipx[108] ?? ipy(108, 0, 0);
        }

        public static string iux()
        {
            return ipx[109] ?? ipy(109, 0, 0);
        }

        public static string iuy()
        {
            return ipx[110] ?? ipy(110, 0, 0);
        }

        public static string iuz()
        {
            return ipx[111] ?? ipy(111, 0, 0);
        }

        public static string iva()
        {
            return ipx[112] ?? ipy(112, 0, 0);
        }

        public static string ivb()
        {
            return ipx[113] ?? ipy(113, 0, 0);
        }

        public static string ivc()
        {
            return ipx[114] ?? ipy(114, 0, 0);
        }

        public static string ivd()
        {
            return ipx[115] ?? ipy(115, 0, 0);
        }

        public static string ive()
        {
            return ipx[116] ?? ipy(116, 0, 0);
        }

        public static string ivf()
        {
            return ipx[117] ?? ipy(117, 0, 0);
        }

        public static string ivg()
        {
            return ipx[118] ?? ipy(118, 0, 0);
        }

        public static string ivh()
        {
            return ipx[119] ?? ipy(119, 0, 0);
        }

        public static string ivi()
        {
            return ipx[120] ?? ipy(120, 0, 0);
        }

        public static string ivj()
        {
            return ipx[121] ?? ipy(121, 0, 0);
        }

        public static string ivk()
        {
            return ipx[122] ?? ipy(122, 0, 0);
        }

        public static string ivl()
        {
            return ipx[123] ?? ipy(123, 0, 0);
        }

        public static string ivm()
        {
            return ipx[124] ?? ipy(124, 0, 0);
        }

        public static string ivn()
        {
            return ipx[125] ?? ipy(125, 0, 0);
        }

        public static string ivo()
        {
            return ipx[126] ?? ipy(126, 0, 0);
        }

        public static string ivp()
        {
            return ipx[127] ?? ipy(127, 0, 0);
        }

        public static string jrr()
        {
            return ipx[701] ?? ipy(701, 0, 0);
        }

        public static string jrs()
        {
            return ipx[702] ?? ipy(702, 0, 0);
        }

        public static string jrt()
        {
            return ipx[703] ?? ipy(703, 0, 0);
        }

        public static string jru()
        {
            return ipx[704] ?? ipy(704, 0, 0);
        }

        public static string jrv()
        {
            return ipx[705] ?? ipy(705, 0, 0);
        }

        public static string jrw()
        {
            return ipx[706] ?? ipy(706, 0, 0);
        }

        public static string jrx()
        {
            return ipx[707] ?? ipy(707, 0, 0);
        }

        public static string jry()
        {
            return ipx[708] ?? ipy(708, 0, 0);
        }

        public static string jrz()
        {
            return ipx[709] ?? ipy(709, 0, 0);
        }

        public static string jsa()
        {
            return ipx[710] ?? ipy(710, 0, 0);
        }

        public static string jsb()
        {
            return ipx[711] ?? ipy(711, 0, 0);
        }

        public static string jsc()
        {
            return ipx[712] ?? ipy(712, 0, 0);
        }

        public static string jsd()
        {
            return ipx[713] ?? ipy(713, 0, 0);
        }

        public static string jse()
        {
            return ipx[714] ?? ipy(714, 0, 0);
        }

        public static string jsf()
        {
            return ipx[715] ?? ipy(715, 0, 0);
        }

        public static string jsg()
        {
            return ipx[716] ?? ipy(716, 0, 0);
        }

        public static string jsh()
        {
            return ipx[717] ?? ipy(717, 0, 0);
        }

        public static string jsi()
        {
            return ipx[718] ?? ipy(718, 0, 0);
        }

        public static string jsj()
        {
            return ipx[719] ?? ipy(719, 0, 0);
        }

        public static string jsk()
        {
            return ipx[720] ?? ipy(720, 0, 0);
        }

        public static string jsl()
        {
            return ipx[721] ?? ipy(721, 0, 0);
        }

        public static string jsm()
        {
            return ipx[722] ?? ipy(722, 0, 0);
        }

        public static string jsn()
        {
            return ipx[723] ?? ipy(723, 0, 0);
        }

        public static string jso()
        {
            return ipx[724] ?? ipy(724, 0, 0);
        }

        public static string jsp()
        {
            return ipx[725] ?? ipy(725, 0, 0);
        }

        public static string jsq()
        {
            return ipx[726] ?? ipy(726, 0, 0);
        }

        public static string jsr()
        {
            return ipx[727] ?? ipy(727, 0, 0);
        }

        public static string jss()
        {
            return ipx[728] ?? ipy(728, 0, 0);
        }

        public static string jst()
        {
            return ipx[729] ?? ipy(729, 0, 0);
        }

        public static string jsu()
        {
            return ipx[730] ?? ipy(730, 0, 0);
        }

        public static string jsv()
        {
            return ipx[731] ?? ipy(731, 0, 0);
        }

        public static string jsw()
        {
            return ipx[732] ?? ipy(732, 0, 0);
        }

        public static string jsx()
        {
            return ipx[733] ?? ipy(733, 0, 0);
        }

        public static string jsy()
        {
            return ipx[734] ?? ipy(734, 0, 0);
        }

        public static string jsz()
        {
            return ipx[735] ?? ipy(735, 0, 0);
        }

        public static string jta()
        {
            return ipx[736] ?? ipy(736, 0, 0);
        }

        public static string jtb()
        {
            return ipx[737] ?? ipy(737, 0, 0);
        }

        public static string jtc()
        {
            return ipx[738] ?? ipy(738, 0, 0);
        }

        public static string jtd()
        {
            return ipx[739] ?? ipy(739, 0, 0);
        }

        public static string jte()
        {
            return ipx[740] ?? ipy(740, 0, 0);
        }

        public static string jtf()
        {
            return ipx[741] ?? ipy(741, 0, 0);
        }

        public static string jtg()
        {
            return ipx[742] ?? ipy(742, 0, 0);
        }

        public static string jth()
        {
            return ipx[743] ?? ipy(743, 0, 0);
        }

        public static string jti()
        {
            return ipx[744] ?? ipy(744, 0, 0);
        }

        public static string jtj()
        {
            return ipx[745] ?? ipy(745, 0, 0);
        }

        public static string jtk()
        {
            return ipx[746] ?? ipy(746, 0, 0);
        }

        public static string jtl()
        {
            return ipx[747] ?? ipy(747, 0, 0);
        }

        public static string jtm()
        {
            return ipx[748] ?? ipy(748, 0, 0);
        }

        public static string jtn()
        {
            return ipx[749] ?? ipy(749, 0, 0);
        }

        public static string jto()
        {
            return ipx[750] ?? ipy(750, 0, 0);
        }

        public static string jtp()
        {
            return ipx[751] ?? ipy(751, 0, 0);
        }

        public static string jtq()
        {
            return ipx[752] ?? ipy(752, 0, 0);
        }

        public static string jtr()
        {
            return ipx[753] ?? ipy(753, 0, 0);
        }

        public static string jts()
        {
            return ipx[754] ?? ipy(754, 0, 0);
        }

        public static string jtt()
        {
            return ipx[755] ?? ipy(755, 0, 0);
        }

        public static string jtu()
        {
            return ipx[756] ?? ipy(756, 0, 0);
        }

        public static string jtw()
        {
            return ipx[758] ?? ipy(758, 0, 0);
        }

        public static string jtx()
        {
            return ipx[759] ?? ipy(759, 0, 0);
        }

        public static string jty()
        {
            return ipx[760] ?? ipy(760, 0, 0);
        }

        public static string jtz()
        {
            return ipx[761] ?? ipy(761, 0, 0);
        }

        public static string jua()
        {
            return ipx[762] ?? ipy(762, 0, 0);
        }

        public static string jub()
        {
            return ipx[763] ?? ipy(763, 0, 0);
        }

        public static string juc()
        {
            return ipx[764] ?? ipy(764, 0, 0);
        }

        public static string jud()
        {
            return ipx[765] ?? ipy(765, 0, 0);
        }

        public static string jue()
        {
            return ipx[766] ?? ipy(766, 0, 0);
        }

        public static string juf()
        {
            return ipx[767] ?? ipy(767, 0, 0);
        }

        public static string jug()
        {
            return ipx[768] ?? ipy(768, 0, 0);
        }

        public static string juh()
        {
            return ipx[769] ?? ipy(769, 0, 0);
        }

        public static string jui()
        {
            return ipx[770] ?? ipy(770, 0, 0);
        }

        public static string juj()
        {
            return ipx[771] ?? ipy(771, 0, 0);
        }

        public static string juk()
        {
            return ipx[772] ?? ipy(772, 0, 0);
        }

        /// <summary>
        /// The index, not the accessor's name, decides the value; for example, index 1083 gives
        /// "awv1083".
        /// </summary>
        public static string kgj()
        {
            return ipx[1083] ?? ipy(1083, 0, 0);
        }

        public static string kvr()
        {
            return ipx[1481] ?? ipy(1481, 0, 0);
        }

        public static string lib()
        {
            return ipx[1803] ?? ipy(1803, 0, 0);
        }

        public static string lid()
        {
            return ipx[1805] ?? ipy(1805, 0, 0);
        }

        public static string lie()
        {
            return ipx[1806] ?? ipy(1806, 0, 0);
        }

        public static string lxb()
        {
            return ipx[2193] ?? ipy(2193, 0, 0);
        }

        public static string lxz()
        {
            return ipx[2217] ?? ipy(2217, 0, 0);
        }

        public static string lya()
        {
            return ipx[2218] ?? ipy(2218, 0, 0);
        }

        public static string lyb()
        {
            return ipx[2219] ?? ipy(2219, 0, 0);
        }

        public static string lyc()
        {
            return ipx[2220] ?? ipy(2220, 0, 0);
        }

        public static string lyd()
        {
            return ipx[2221] ?? ipy(2221, 0, 0);
        }

        public static string lye()
        {
            return ipx[2222] ?? ipy(2222, 0, 0);
        }

        public static string lyf()
        {
            return ipx[2223] ?? ipy(2223, 0, 0);
        }

        public static string lyg()
        {
            return ipx[2224] ?? ipy(2224, 0, 0);
        }

        public static string lyh()
        {
            return ipx[2225] ?? ipy(2225, 0, 0);
        }

        public static string lyi()
        {
            return ipx[2226] ?? ipy(2226, 0, 0);
        }

        public static string lyj()
        {
            return ipx[2227] ?? ipy(2227, 0, 0);
        }

        public static string lyk()
        {
            return ipx[2228] ?? ipy(2228, 0, 0);
        }

        public static string lyl()
        {
            return ipx[2229] ?? ipy(2229, 0, 0);
        }

        public static string lym()
        {
            return ipx[2230] ?? ipy(2230, 0, 0);
        }

        public static string mvc()
        {
            return ipx[2818] ?? ipy(2818, 0, 0);
        }

        public static string mvd()
        {
            return ipx[2819] ?? ipy(2819, 0, 0);
        }

        public static string mve()
        {
            return ipx[2820] ?? ipy(2820, 0, 0);
        }

        public static string mvf()
        {
            return ipx[2821] ?? ipy(2821, 0, 0);
        }

        public static string mvg()
        {
            return ipx[2822] ?? ipy(2822, 0, 0);
        }

        public static string mvh()
        {
            return ipx[2823] ?? ipy(2823, 0, 0);
        }

        public static string mvi()
        {
            return ipx[2824] ?? ipy(2824, 0, 0);
        }

        public static string mvj()
        {
            return ipx[2825] ?? ipy(2825, 0, 0);
        }

        public static string mvk()
        {
            return ipx[2826] ?? ipy(2826, 0, 0);
        }

        public static string mvl()
        {
            return ipx[2827] ?? ipy(2827, 0, 0);
        }

        public static string owa()
        {
            return ipx[4194] ?? ipy(4194, 0, 0);
        }

        public static string owb()
        {
            return ipx[4195] ?? ipy(4195, 0, 0);
        }

        public static string owc()
        {
            return ipx[4196] ?? ipy(4196, 0, 0);
        }

        public static string owd()
        {
            return ipx[4197] ?? ipy(4197, 0, 0);
        }

        public static string owe()
        {
            return ipx[4198] ?? ipy(4198, 0, 0);
        }

        public static string owf()
        {
            return ipx[4199] ?? ipy(4199, 0, 0);
        }

        public static string owg()
        {
            return ipx[4200] ?? ipy(4200, 0, 0);
        }

        public static string owh()
        {
            return ipx[4201] ?? ipy(4201, 0, 0);
        }

        public static string owi()
        {
            return ipx[4202] ?? ipy(4202, 0, 0);
        }

        public static string owj()
        {
            return ipx[4203] ?? ipy(4203, 0, 0);
        }

        public static string pah()
        {
            return ipx[4305] ?? ipy(4305, 0, 0);
        }

        public static string pdi()
        {
            return ipx[4384] ?? ipy(4384, 0, 0);
        }

        public static string pni()
        {
            return ipx[4644] ?? ipy(4644, 0, 0);
        }

        public static string pnj()
        {
            return ipx[4645] ?? ipy(4645, 0, 0);
        }

        public static string pnk()
        {
            return ipx[4646] ?? ipy(4646, 0, 0);
        }

        public static string pnl()
        {
            return ipx[4647] ?? ipy(4647, 0, 0);
        }

        public static string pnm()
        {
            return ipx[4648] ?? ipy(4648, 0, 0);
        }

        public static string pnn()
        {
            return ipx[4649] ?? ipy(4649, 0, 0);
        }

        public static string kal()
        {
            return ipx[929] ?? ipy(929, 0, 0);
        }

        public static string kam()
        {
            return ipx[930] ?? ipy(930, 0, 0);
        }

        public static string kan()
        {
            return ipx[931] ?? ipy(931, 0, 0);
        }

        public static string kao()
        {
            return ipx[932] ?? ipy(932, 0, 0);
        }

        public static string kap()
        {
            return ipx[933] ?? ipy(933, 0, 0);
        }

        public static string kaq()
        {
            return ipx[934] ?? ipy(934, 0, 0);
        }

        public static string kar()
        {
            return ipx[935] ?? ipy(935, 0, 0);
        }

        public static string kas()
        {
            return ipx[936] ?? ipy(936, 0, 0);
        }

        public static string kat()
        {
            return ipx[937] ?? ipy(937, 0, 0);
        }

        public static string kau()
        {
            return ipx[938] ?? ipy(938, 0, 0);
        }

        public static string kav()
        {
            return ipx[939] ?? ipy(939, 0, 0);
        }

        public static string kaw()
        {
            return ipx[940] ?? ipy(940, 0, 0);
        }

        public static string kax()
        {
            return ipx[941] ?? ipy(941, 0, 0);
        }

        public static string kay()
        {
            return ipx[942] ?? ipy(942, 0, 0);
        }

        public static string kaz()
        {
            return ipx[943] ?? ipy(943, 0, 0);
        }

        public static string kba()
        {
            return ipx[944] ?? ipy(944, 0, 0);
        }

        public static string kbb()
        {
            return ipx[945] ?? ipy(945, 0, 0);
        }

        public static string kbc()
        {
            return ipx[946] ?? ipy(946, 0, 0);
        }

        public static string kbd()
        {
            return ipx[947] ?? ipy(947, 0, 0);
        }

        public static string kbe()
        {
            return ipx[948] ?? ipy(948, 0, 0);
        }

        public static string kbf()
        {
            return ipx[949] ?? ipy(949, 0, 0);
        }

        public static string kbg()
        {
            return ipx[950] ?? ipy(950, 0, 0);
        }

        public static string kbh()
        {
            return ipx[951] ?? ipy(951, 0, 0);
        }

        public static string kbi()
        {
            return ipx[952] ?? ipy(952, 0, 0);
        }

        public static string kbj()
        {
            return ipx[953] ?? ipy(953, 0, 0);
        }

        public static string kbk()
        {
            return ipx[954] ?? ipy(954, 0, 0);
        }

        public static string kbl()
        {
            return ipx[955] ?? ipy(955, 0, 0);
        }

        public static string kbm()
        {
            return ipx[956] ?? ipy(956, 0, 0);
        }

        public static string kbn()
        {
            return ipx[957] ?? ipy(957, 0, 0);
        }

        public static string kbo()
        {
            return ipx[958] ?? ipy(958, 0, 0);
        }

        public static string kbp()
        {
            return ipx[959] ?? ipy(959, 0, 0);
        }

        public static string kbq()
        {
            return ipx[960] ?? ipy(960, 0, 0);
        }

        public static string kbr()
        {
            return ipx[961] ?? ipy(961, 0, 0);
        }

        public static string kbs()
        {
            return ipx[962] ?? ipy(962, 0, 0);
        }

        public static string kbt()
        {
            return ipx[963] ?? ipy(963, 0, 0);
        }

        public static string kbu()
        {
            return ipx[964] ?? ipy(964, 0, 0);
        }

        public static string kbv()
        {
            return ipx[965] ?? ipy(965, 0, 0);
        }

        public static string kbw()
        {
            return ipx[966] ?? ipy(966, 0, 0);
        }

        public static string kbx()
        {
            return ipx[967] ?? ipy(967, 0, 0);
        }

        public static string kby()
        {
            return ipx[968] ?? ipy(968, 0, 0);
        }

        public static string kbz()
        {
            return ipx[969] ?? ipy(969, 0, 0);
        }

        public static string kca()
        {
            return ipx[970] ?? ipy(970, 0, 0);
        }

        public static string kcb()
        {
            return ipx[971] ?? ipy(971, 0, 0);
        }

        public static string nkd()
        {
            return ipx[3209] ?? ipy(3209, 0, 0);
        }

        public static string nke()
        {
            return ipx[3210] ?? ipy(3210, 0, 0);
        }
    }
}
