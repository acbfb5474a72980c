/*
 * Collects price and line-link changes for one profile in a queue guarded by lock(this), then
 * Sauvegarde drains the queue into MetierValorisation objects grouped by critmod and dispotaille
 * and saves them. It also keeps the set of movement headers (entmvt) linked to the profile's
 * valorisations, together with bons picked by hand, for IsMouvement. ApplicationDePrix copies the
 * stored PA/PCF onto detmvt lines of those movements, re-saves and closes the movements it handed
 * to MetierEntrer.ChangmentDeX, purges the profile's valorisations, then runs the temporal PA
 * calculation. OKZero builds the SQL fragment that decides whether a zero price counts as set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RepCommon;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace norteRo.Metier.Mouvement.Entrer
{
    public class ValorisationKilometre
    {
        public long NoProfil { get; private set; }
        /// <summary>
        /// Pending changes; every enqueue and the drain in Sauvegarde take lock(this).
        /// </summary>
        Queue<Vk> Vks = new Queue<Vk>();
        /// <summary>
        /// Replaced as a whole by LoadMouvement and emptied by PurgeSaisie.
        /// </summary>
        List<long> _Entmvts = new List<long>();
        /// <summary>
        /// Bons added through AddBon; merged into _Entmvts on each LoadMouvement.
        /// </summary>
        List<long> _EntmvtsSelect = new List<long>();
        public ValorisationKilometre(long no_profil)
        {
            NoProfil = no_profil;
            RecalculRF = true;
            ReclaculTransfertFull = true;
            // Goes through the property so chaineControleZero gets its NULLIF form instead of the
            // empty initial value.
            OKZero = false;
        }

        public void AddVks(long no_critmod, long? no_dispotaille, decimal? PA, bool IsPCF = false)
        {
            lock (this)
            {
                Vks.Enqueue(new Vk(no_critmod, no_dispotaille, PA, IsPCF));
            }
        }

        public void AddLigneVks(long no_critmod, long? no_dispotaille, long? no_detmvt)
        {
            lock (this)
            {
                Vks.Enqueue(new Vk(no_critmod, no_dispotaille, no_detmvt));
            }
        }

        /// <summary>
        /// Same shape as AddLigneVks, but the false flag makes Sauvegarde remove the link.
        /// </summary>
        public void RemoveLigneVks(long no_critmod, long? no_dispotaille, long? no_detmvt)
        {
            lock (this)
            {
                Vks.Enqueue(new Vk(no_critmod, no_dispotaille, no_detmvt, false));
            }
        }

        public bool IsASauvegarde
        {
            get
            {
                lock (this)
                {
                    if (Vks.Count == 0)
                        return false;

                    return true;
                }
            }
        }

        public bool RecalculRF { get; set; }
        public bool ReclaculTransfertFull { get; set; }
        bool _OkZero = false;
        string chaineControleZero = "";
        /// <summary>
        /// False wraps each price in NULLIF, so 0 counts as missing; true accepts any non-null
        /// value. A row with pa 0 and pcf null passes only when this is true.
        /// </summary>
        public bool OKZero
        {
            get { return _OkZero; }
            set
            {
                _OkZero = value;
                if (_OkZero)
                    chaineControleZero = "(v.pa is not null or v.pcf is not null)";
                else
                    chaineControleZero = "(NULLIF(v.pa, 0) is not null or NULLIF(v.pcf, 0) is not null)";
            }
        }

        /// <summary>
        /// Counts the NoProfil valorisations that have a price under the OKZero rule. Because
        /// vl.quarantaine = 0 sits in WHERE, valorisations without any link are left out despite
        /// the LEFT JOIN.
        /// </summary>
        public long CptValorisation(ContexteMetier ContexteMetier)
        {
            return (long)ContexteMetier.SQLReader($"SELECT count(distinct no_valorisation) FROM valorisation as v LEFT JOIN valorisationlien as vl USING(no_valorisation) WHERE no_profil = {NoProfil} and {chaineControleZero} and vl.quarantaine = 0");
        }

        public void Sauvegarde(ContexteMetier ContexteMetier)
        {
            // The queue is copied and cleared under the lock, so loading and saving run unlocked
            // and changes queued meanwhile go to the next call; entries drained here are not
            // queued again if a later step throws.
            List<Vk> lvk = new List<Vk>();
            lock (this)
            {
                if (Vks.Count == 0)
                    return;

                lvk.AddRange(Vks);
                Vks.Clear();
            }

            Dictionary<string, MetierValorisation> dict = new Dictionary<string, MetierValorisation>();
            foreach (var vk in lvk)
            {
                // Key example: critmod 12 with no dispotaille gives "12-0", so a null dispotaille
                // and a dispotaille of 0 share one object.
                string s = $"{vk.NoCritmod}-{(vk.NoDispotaille ?? 0)}";
                // Each key loads only once per call, so later entries change the same object and
                // the last price entry for a key wins.
                if (!dict.ContainsKey(s))
                    dict.Add(s, MetierValorisation.LoadValorisation(ContexteMetier, NoProfil, vk.NoCritmod, vk.NoDispotaille));

                // Link entries carry a line id; a link entry queued with a null line id falls
                // through to the price branch and sets Pa to null.
                if (vk.NoDetMvt.HasValue)
                {
                    if (vk.AddLigne)
                        dict[s].AddLigMvt(vk.NoDetMvt.Value);
                    else
                        dict[s].RemoveLigMvt(vk.NoDetMvt.Value);
                }
                else
                {
                    if (vk.IsPCF)
                        dict[s].PCF = vk.Pa;
                    else
                        dict[s].Pa = vk.Pa;
                }
            }

            foreach (var vk in dict.Values)
            {
                vk.Sauvegarde(ContexteMetier, false);
            }
        }

        public void AddBon(string no)
        {
            AddBon(System.Convert.ToInt64(no));
        }
        /// <summary>
        /// Duplicates are ignored.
        /// </summary>
        public void AddBon(long no)
        {
            lock (this)
            {
                if (!_EntmvtsSelect.Contains(no))
                    _EntmvtsSelect.Add(no);
            }
        }

        public void LoadMouvement(ContexteMetier ContexteMetier)
        {
            lock (this)
            {
                // Headers with a non-quarantined link to a valorisation of the UserParams profile,
                // excluding cancelled ones and flag_type 63 or 127 and above; selected bons are
                // added after, so an id can appear twice.
                var l = ContexteMetier.SqlQueryListInt64($@"SELECT distinct no_entmvt FROM ligmvt LEFT JOIN valorisationlien as vl USING(no_ligmvt)  LEFT JOIN valorisation as v USING(no_valorisation) LEFT JOIN entmvt as e USING(no_entmvt) where v.no_profil = {ContexteMetier.UserParams.No_Profil} and vl.quarantaine = 0 and e.annulation = false and (e.flag_type < 127 and e.flag_type <> 63)");
                l.AddRange(_EntmvtsSelect);
                _Entmvts = l;
            }
        }

        /// <summary>
        /// Reads without the lock; returns false for everything until LoadMouvement has run.
        /// </summary>
        public bool IsMouvement(long No_Entmvt)
        {
            return _Entmvts.Contains(No_Entmvt);
        }

        public ULogInfo ApplicationDePrix(ContexteMetier ContexteMetier)
        {
            ULogInfo ret = null;
            using (ContexteMetier.UseLog("PA-Temp-Change-Valeur"))
            {
                ContexteMetier.Logs.Info("Annulation et clonage");
                // Movements with maj > 0 are passed to MetierEntrer.ChangmentDeX together with the
                // mouvements list, the same list later used for the detmvt query and the re-save
                // loop.
                var mouvementsMaj = ContexteMetier.SqlQueryListInt64($@"SELECT distinct no_entmvt FROM ligmvt LEFT JOIN valorisationlien as vl USING(no_ligmvt)  LEFT JOIN valorisation as v USING(no_valorisation) LEFT JOIN entmvt as e USING(no_entmvt) where v.no_profil = {ContexteMetier.UserParams.No_Profil} and vl.quarantaine = 0 and e.maj > 0 and e.annulation = false and (e.flag_type < 127 and e.flag_type <> 63) and {chaineControleZero}");

                List<long> mouvements = new List<long>();
                foreach (long noEntmvt in mouvementsMaj)
                {
                    MetierEntrer.ChangmentDeX(ContexteMetier, "mvt", MetierEntrer.CloneType.CollectionMagasin, noEntmvt, null, null, null, null, null, false, mouvements);
                }

                // Movements with maj = 0 join the list directly, without going through
                // ChangmentDeX.
                var mouvementsSansMaj = ContexteMetier.SqlQueryListInt64($@"SELECT distinct no_entmvt FROM ligmvt LEFT JOIN valorisationlien as vl USING(no_ligmvt)  LEFT JOIN valorisation as v USING(no_valorisation) LEFT JOIN entmvt as e USING(no_entmvt) where v.no_profil = {ContexteMetier.UserParams.No_Profil} and vl.quarantaine = 0 and e.maj = 0 and e.annulation = false and (e.flag_type < 127 and e.flag_type <> 63) and {chaineControleZero}");
                Instructions ins = new Instructions();
                mouvements.AddRange(mouvementsSansMaj);
                // Detmvt lines match a valorisation through their article's critmod and either the
                // same dispotaille or a valorisation without one; the link is taken from
                // ln.no_ligmvtlien, or from the line itself when the movement has maj = 0.
                ContexteMetier.SQLReader($@"SELECT distinct no_detmvt, v.pcf, v.pa
FROM detmvt as dn
LEFT JOIN article as an USING(no_article)
LEFT JOIN ligmvt as ln USING(no_ligmvt)
LEFT JOIN entmvt as e USING(no_entmvt)
LEFT JOIN valorisation as v ON(v.no_critmod = an.no_critmod and (v.no_dispotaille is null or v.no_dispotaille = an.no_dispotaille))
LEFT JOIN valorisationlien as vl USING(no_valorisation)
WHERE v.no_profil = {ContexteMetier.UserParams.No_Profil} and vl.quarantaine = 0 and (ln.no_ligmvtlien = vl.no_ligmvt or (e.maj = 0 and ln.no_ligmvt = vl.no_ligmvt)) and ln.no_entmvt IN({StringSQL.GenerationIN(mouvements)}) and {chaineControleZero}", (SQLReaderResult data) =>
                {
                    List<Field> fields = new List<Field>();
                    // Column 1 is pcf and goes to pa_hc; column 2 is pa and goes to pa. Null or
                    // zero values are skipped, so pcf 10 with pa 0 updates only pa_hc, and a line
                    // with neither gets no instruction.
                    if (!data.DataReader.IsDBNull(1) && data.DataReader.GetDecimal(1) != 0)
                        fields.Add(new Field("pa_hc", data.DataReader.GetDecimal(1)));
                    if (!data.DataReader.IsDBNull(2) && data.DataReader.GetDecimal(2) != 0)
                        fields.Add(new Field("pa", data.DataReader.GetDecimal(2)));

                    if (fields.Count > 0)
                        ins.Add(new InsUpdateMagic("detmvt", fields.ToArray(), data.DataReader.GetInt64(0)));
                });

                // Articles are collected before PurgeSaisie removes the valorisation rows this
                // query joins on.
                var allArts = ContexteMetier.SqlQueryListInt64($@"SELECT no_article FROM article LEFT JOIN valorisation USING(no_critmod) WHERE no_profil = {ContexteMetier.UserParams.No_Profil}");

                // Detmvt updates, movement re-saves and the purge are committed together; on an
                // exception everything rolls back, the error is logged, and the PA calculation is
                // skipped.
                ContexteMetier.Transaction(true);
                try
                {
                    ContexteMetier.SendToReplicateur(100, ins, RepCommon.Constantes.RepPriorities.LocalAsync, RepCommon.Constantes.JobTypes.GlobalSynchrone);
                    foreach (var noEntmvt in mouvements)
                    {
                        // Only movements that came through ChangmentDeX are reloaded, have every
                        // maj PV flag cleared, and are saved and closed.
                        if (!mouvementsSansMaj.Contains(noEntmvt))
                        {
                            var rec = MetierEntrer.LoadReception(ContexteMetier, noEntmvt);
                            rec.SetAllMajPv(false);
                            rec.Sauvegarde(ContexteMetier);
                            rec.Cloture(ContexteMetier);
                        }
                    }

                    // PurgeSaisie opens and commits its own transaction while this one is still
                    // open; if it fails it rolls back and rethrows into the catch below.
                    PurgeSaisie(ContexteMetier);

                    ContexteMetier.Commit();
                }
                catch (Exception ex)
                {
                    ContexteMetier.RollBack();
                    ContexteMetier.Logs.Error(ex);
                    ret = SUlogInfo.GetUlogInfo(ContexteMetier.Logs);
                    return ret;
                }

                // Runs only after a successful commit, with the two recalculation flags set on
                // this object.
                Utilitaire.ParametrePATemporel param = new Utilitaire.ParametrePATemporel();
                param.recalculRF = RecalculRF;
                param.reclaculTransfertFull = ReclaculTransfertFull;

                Utilitaire.MetierPATemporel.Calcul(ContexteMetier, param, null, allArts);

                ret = SUlogInfo.GetUlogInfo(ContexteMetier.Logs);
            }
            return ret;
        }

        /// <summary>
        /// Deletes every valorisation of the UserParams profile through the replicator, and clears
        /// both movement lists only once the commit succeeds; on failure the lists are kept and the
        /// exception is rethrown.
        /// </summary>
        public void PurgeSaisie(ContexteMetier ContexteMetier)
        {
            lock (this)
            {
                Instructions ins = new Instructions();

                foreach (var noValorisation in ContexteMetier.SqlQueryListInt64($@"SELECT no_valorisation FROM valorisation  WHERE no_profil = {ContexteMetier.UserParams.No_Profil}"))
                {
                    ins.Add(new InstructionDelete("valorisation", noValorisation.ToString()));
                }

                ContexteMetier.Transaction(true);
                try
                {
                    ContexteMetier.SendToReplicateur(100, ins, RepCommon.Constantes.RepPriorities.LocalAsync, RepCommon.Constantes.JobTypes.LocalSynchrone);
                    ContexteMetier.Commit();
                    _Entmvts.Clear();
                    _EntmvtsSelect.Clear();
                }
                catch
                {
                    ContexteMetier.RollBack();
                    throw;
                }
            }
        }

        /// <summary>
        /// One queued change: a price for Pa or PCF, or the addition or removal of a detmvt link,
        /// depending on the constructor used.
        /// </summary>
        public class Vk
        {
            public Vk()
            {

            }
            /// <summary>
            /// Price entry: NoDetMvt stays null, which is how Sauvegarde recognises it.
            /// </summary>
            public Vk(long no_critmod, long? no_dispotaille, decimal? PA, bool IsPCF)
            {
                NoCritmod = no_critmod;
                NoDispotaille = no_dispotaille;
                Pa = PA;
                this.IsPCF = IsPCF;
            }

            /// <summary>
            /// Link entry: Add defaults to true, and RemoveLigneVks passes false.
            /// </summary>
            public Vk(long no_critmod, long? no_dispotaille, long? no_detmvt, bool Add = true)
            {
                NoCritmod = no_critmod;
                NoDispotaille = no_dispotaille;
                NoDetMvt = no_detmvt;
                AddLigne = Add;
            }
            public long NoCritmod { get; private set; }
            public long? NoDispotaille { get; private set; }
            public decimal? Pa { get; private set; }
            public bool IsPCF { get; private set; }

            public long? NoDetMvt { get; private set; }
            public bool AddLigne { get; private set; }
        }
    }


}
