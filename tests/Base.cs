using System;
using System.Threading;
using RepGestionBase;

namespace Tests
{
    // Contexte sur la base de test ; chaque test prend des numéros à lui
    static class Base
    {
        /// <summary>
        /// The start value depends on the clock, so runs against the same base rarely reuse
        /// numbers. The value stays below 10^11, well within long.
        /// </summary>
        static long _Suivant = DateTime.Now.Ticks % 1000000000 * 100;

        /// <summary>
        /// Interlocked keeps two calls from getting the same number.
        /// </summary>
        public static long Unique() { return Interlocked.Increment(ref _Suivant); }

        public static ContexteMetier Contexte(long noProfil = 0)
        {
            var ctx = new ContexteMetier();
            ctx.UserParams.No_Profil = noProfil;
            return ctx;
        }

        public static long Inserer(this ContexteMetier ctx, string sql)
        {
            return Convert.ToInt64(ctx.SQLReader(sql));
        }
    }
}
