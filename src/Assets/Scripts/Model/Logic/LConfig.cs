/*
 * Serves configuration values read from a CSV resource as typed static properties. Every property
 * goes through GetValue, which loads the whole table into the shared ConfigList on first use and
 * then looks keys up in that list. String properties pass a missing key through as an empty
 * string. Float properties parse with the invariant culture, so they fail on a missing or
 * malformed value.
 */
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using CsvLib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    public class LConfig
    {
        /// <summary>
        /// Cached key/value rows. An empty list is the signal to load, so a table that yields no
        /// rows is read again on every lookup.
        /// </summary>
        public static List<EConfig> ConfigList = new List<EConfig>();

        public static string SerialNumber
        {
            get { return GetValue("SerialNumber"); }
        }

        /// <summary>
        /// Host and port of the invitation, visit-log and stats server.
        /// </summary>
        public static string ServerAddress
        {
            get { return GetValue("ServerAddress"); }
        }

        public static string Language
        {
            get { return GetValue("Language"); }
        }

        public static float Damage_AttackCorrection
        {
            // A missing key yields an empty string, which Single.Parse rejects with a
            // FormatException. Parsing uses the invariant culture's decimal separator.
            get { return Single.Parse(GetValue("Damage_AttackCorrection"), CultureInfo.InvariantCulture); }
        }

        public static float Damage_MaxDerateScale
        {
            get { return Single.Parse(GetValue("Damage_MaxDerateScale"), CultureInfo.InvariantCulture); }
        }

        public static float Damage_MinDerateScale
        {
            get { return Single.Parse(GetValue("Damage_MinDerateScale"), CultureInfo.InvariantCulture); }
        }

        public static float Damage_MaxCriticalScale
        {
            get { return Single.Parse(GetValue("Damage_MaxCriticalScale"), CultureInfo.InvariantCulture); }
        }

        public static float Damage_MinCriticalScale
        {
            get { return Single.Parse(GetValue("Damage_MinCriticalScale"), CultureInfo.InvariantCulture); }
        }

        public static float Damage_RandomRange
        {
            get { return Single.Parse(GetValue("Damage_RandomRange"), CultureInfo.InvariantCulture); }
        }

        public static float Damage_CriticalPunishment
        {
            get { return Single.Parse(GetValue("Damage_CriticalPunishment"), CultureInfo.InvariantCulture); }
        }

        public static float Damage_LevelDefendCoefficient
        {
            get { return Single.Parse(GetValue("Damage_LevelDefendCoefficient"), CultureInfo.InvariantCulture); }
        }

        public static string DropConfiguration
        {
            get { return GetValue("DropConfiguration"); }
        }

        public static string SoundSource
        {
            get { return GetValue("SoundSource"); }
        }

        public static float LifeRecoverDeltaTime
        {
            get { return Single.Parse(GetValue("LifeRecoverDeltaTime"), CultureInfo.InvariantCulture); }
        }

        public static string PlatformName
        {
            get { return GetValue("PlatformName"); }
        }

        public static string Version
        {
            get { return GetValue("Version"); }
        }

        /// <summary>
        /// Returns the Value of the first row whose Key equals the argument by case-sensitive
        /// ordinal comparison. With duplicate keys the earliest row wins, and an unknown key
        /// returns an empty string.
        /// </summary>
        public static string GetValue(string key)
        {
            // Loading is deferred to the first lookup, so no separate initialisation call is
            // needed before reading any property.
            if (ConfigList.Count == 0)
            {
                // Resources.Load takes a path relative to a Resources folder without the file
                // extension.
                TextAsset asset = Resources.Load("csv\\Config", typeof(TextAsset)) as TextAsset;
                StreamReader reader = new StreamReader(new MemoryStream(asset.bytes));
                var csvReader = new CsvStreamReader(reader);
                reader.Close();
                Resources.UnloadAsset(asset);
                asset = null;
                // If conversion yields null the list stays empty, so the load is tried again on
                // the next call.
                var ls = DBHelper.ConvertToObject(csvReader, typeof (EConfig));
                if (ls != null)
                {
                    ConfigList = ls.Select(c => c as EConfig).ToList();
                }
            }

             var ret =  ConfigList.FirstOrDefault((c) => c.Key == key);

            return ret != null ? ret.Value : string.Empty;
        }
    }
}
