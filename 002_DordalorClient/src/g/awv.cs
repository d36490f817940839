#pragma warning disable 1591
namespace g
{
    internal partial class awv
    {
        /// <summary>
        /// First index in the run, 4712; because of ??, ipy is reached only when ipx[4712] is null,
        /// and a null from ipy is returned as is.
        /// </summary>
        public static string ppy()
        {
            return ipx[4712] ?? ipy(4712, 193289, 48);
        }

        /// <summary>
        /// Second number follows the chain from ppy: 193289 plus 48 gives 193337, and the index
        /// rises by one to 4713.
        /// </summary>
        public static string ppz()
        {
            return ipx[4713] ?? ipy(4713, 193337, 49);
        }

        public static string pqa()
        {
            return ipx[4714] ?? ipy(4714, 193386, 77);
        }

        public static string pqb()
        {
            return ipx[4715] ?? ipy(4715, 193463, 76);
        }

        /// <summary>
        /// Largest third number in the run, 83; adding it to 193539 gives the 193622 that pqd
        /// passes next.
        /// </summary>
        public static string pqc()
        {
            return ipx[4716] ?? ipy(4716, 193539, 83);
        }

        public static string pqd()
        {
            return ipx[4717] ?? ipy(4717, 193622, 46);
        }

        public static string pqe()
        {
            return ipx[4718] ?? ipy(4718, 193668, 58);
        }

        public static string pqf()
        {
            return ipx[4719] ?? ipy(4719, 193726, 29);
        }

        /// <summary>
        /// Altering any second or third number here breaks the chain for every later accessor,
        /// since each start is the previous start plus length.
        /// </summary>
        public static string pqg()
        {
            return ipx[4720] ?? ipy(4720, 193755, 41);
        }

        public static string pqh()
        {
            return ipx[4721] ?? ipy(4721, 193796, 17);
        }

        public static string pqi()
        {
            return ipx[4722] ?? ipy(4722, 193813, 26);
        }

        public static string pqj()
        {
            return ipx[4723] ?? ipy(4723, 193839, 13);
        }

        public static string pqk()
        {
            return ipx[4724] ?? ipy(4724, 193852, 15);
        }

        public static string pql()
        {
            return ipx[4725] ?? ipy(4725, 193867, 32);
        }

        public static string pqm()
        {
            return ipx[4726] ?? ipy(4726, 193899, 22);
        }

        /// <summary>
        /// Third number 8 here; the next call starts at 193921 plus 8, which is the 193929 used by
        /// pqo.
        /// </summary>
        public static string pqn()
        {
            return ipx[4727] ?? ipy(4727, 193921, 8);
        }

        public static string pqo()
        {
            return ipx[4728] ?? ipy(4728, 193929, 26);
        }

        public static string pqp()
        {
            return ipx[4729] ?? ipy(4729, 193955, 41);
        }

        public static string pqq()
        {
            return ipx[4730] ?? ipy(4730, 193996, 8);
        }

        /// <summary>
        /// 193996 plus pqq's 8 gives 194004, and this call's 7 leads to pqs's 194011.
        /// </summary>
        public static string pqr()
        {
            return ipx[4731] ?? ipy(4731, 194004, 7);
        }

        public static string pqs()
        {
            return ipx[4732] ?? ipy(4732, 194011, 23);
        }

        public static string pqt()
        {
            return ipx[4733] ?? ipy(4733, 194034, 54);
        }

        public static string pqu()
        {
            return ipx[4734] ?? ipy(4734, 194088, 17);
        }

        public static string pqv()
        {
            return ipx[4735] ?? ipy(4735, 194105, 19);
        }

        public static string pqw()
        {
            return ipx[4736] ?? ipy(4736, 194124, 24);
        }

        public static string pqx()
        {
            return ipx[4737] ?? ipy(4737, 194148, 13);
        }

        public static string pqy()
        {
            return ipx[4738] ?? ipy(4738, 194161, 49);
        }

        public static string pqz()
        {
            return ipx[4739] ?? ipy(4739, 194210, 16);
        }

        public static string pra()
        {
            return ipx[4740] ?? ipy(4740, 194226, 23);
        }

        public static string prb()
        {
            return ipx[4741] ?? ipy(4741, 194249, 31);
        }

        public static string prc()
        {
            return ipx[4742] ?? ipy(4742, 194280, 52);
        }

        public static string prd()
        {
            return ipx[4743] ?? ipy(4743, 194332, 70);
        }

        public static string pre()
        {
            return ipx[4744] ?? ipy(4744, 194402, 7);
        }

        public static string prf()
        {
            return ipx[4745] ?? ipy(4745, 194409, 75);
        }

        /// <summary>
        /// Smallest third number in the run, 6, after prf's 194409 plus 75 gives 194484.
        /// </summary>
        public static string prg()
        {
            return ipx[4746] ?? ipy(4746, 194484, 6);
        }

        public static string prh()
        {
            return ipx[4747] ?? ipy(4747, 194490, 55);
        }

        public static string pri()
        {
            return ipx[4748] ?? ipy(4748, 194545, 74);
        }

        public static string prj()
        {
            return ipx[4749] ?? ipy(4749, 194619, 76);
        }

        public static string prk()
        {
            return ipx[4750] ?? ipy(4750, 194695, 65);
        }

        public static string prl()
        {
            return ipx[4751] ?? ipy(4751, 194760, 73);
        }

        public static string prm()
        {
            return ipx[4752] ?? ipy(4752, 194833, 45);
        }

        /// <summary>
        /// 194833 plus prm's 45 gives 194878, and adding this call's 69 gives pro's 194947.
        /// </summary>
        public static string prn()
        {
            return ipx[4753] ?? ipy(4753, 194878, 69);
        }

        public static string pro()
        {
            return ipx[4754] ?? ipy(4754, 194947, 16);
        }

        public static string prp()
        {
            return ipx[4755] ?? ipy(4755, 194963, 25);
        }

        public static string prq()
        {
            return ipx[4756] ?? ipy(4756, 194988, 35);
        }

        public static string prr()
        {
            return ipx[4757] ?? ipy(4757, 195023, 44);
        }

        /// <summary>
        /// Last accessor, index 4758; its numbers 195067 and 32 sum to 195099, which no call in
        /// this class uses.
        /// </summary>
        public static string prs()
        {
            return ipx[4758] ?? ipy(4758, 195067, 32);
        }
    }
}
#pragma warning restore 1591
