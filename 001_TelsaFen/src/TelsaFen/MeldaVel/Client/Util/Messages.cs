/*
 * Loads the translation catalog for a culture from a compiled .mo file in Resources and stores it
 * in one shared Messages instance. Initialize builds the resource name from the culture, parses
 * the file, and hands the catalog to UnsafeInstance. UnsafeInstance creates that instance only
 * once. When loading fails, Initialize still yields an instance, backed by an empty catalog.
 */
using System;
using System.IO;
using System.Text;
using UniRx;
using UnityEngine;
using System.Globalization;
using Microsoft.Win32.SafeHandles;
using NGettext;
using NGettext.Loaders;

namespace TelsaFen.MeldaVel.Client.Util
{
    public class Messages
    {
        // {catalog} = Messages.{locale.capitalized}
        private const string ResourceFmt = "Messages.{0}";

        private static Messages instance;

        private Messages(ICatalog catalog)
        {
            this.Catalog = catalog;
        }

        /// <summary>
        /// Only the first call creates the instance and later calls ignore catalog, so an
        /// Initialize after any earlier call returns the existing instance and drops the catalog it
        /// just loaded.
        /// </summary>
        public static Messages UnsafeInstance(ICatalog catalog = null)
        {
            if (null == instance)
            {
                instance = new Messages(null == catalog ? new Catalog() : catalog);
            }

            return instance;
        }

        public static IObservable<Messages> Initialize(CultureInfo info)
        {
            try
            {
                // For culture "ru" this gives "Messages.Ru", and a null info throws here and ends
                // in the catch branch.
                string resource = string.Format(ResourceFmt, info.Name.UpperFirst());

                TextAsset asset = Resources.Load(resource) as TextAsset;

                if (null != asset)
                {
                    MemoryStream mo = new MemoryStream(asset.bytes);

                    MoLoader loader = new MoLoader(mo, new MoFileParser(Encoding.UTF8, false));

                    Catalog catalog = new Catalog(loader, info);

                    Messages messages = Messages.UnsafeInstance(catalog);

                    // Observable.Return emits the instance once and completes on subscription.
                    return Observable.Return<Messages>(messages);
                }
                else
                {
                    Catalog catalog = new Catalog();

                    Messages messages = Messages.UnsafeInstance(catalog);

                    return Observable.Return<Messages>(messages);
                }
            }
            catch (Exception)
            {
                Catalog catalog = new Catalog();

                Messages messages = Messages.UnsafeInstance(catalog);

                return Observable.Return<Messages>(messages);
            }
        }

        public ICatalog Catalog { get; private set; }
    }
}
