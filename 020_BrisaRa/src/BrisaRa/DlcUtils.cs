/*
 * Gathers the image ids the CMS DLC catalog should hold and registers them in stages, then marks
 * the catalog ready. The sources are the newsfeed, shows, private lobbies, live events, challenges
 * and currency icons. ConstructDlcImageCatalog runs the work as a coroutine on the shared runner.
 * The stored enumerator stops a second call from starting another run until the current one
 * finishes. Each feature's manager is waited on only when its PlayerTargetSettings flag is on.
 */
using FG.Common.CMS;
using Rennelor.Tools.ParsingUtils;
using Rennelor.Tools.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BrisaRa.Challenges;
using BrisaRa.LiveEvents;
using MIVAREX.Utility;

namespace BrisaRa
{
    public static class DlcUtils
    {
        private static IEnumerator _coroutine = null;

        public static void ConstructDlcImageCatalog()
        {
            if (_coroutine == null)
            {
                _coroutine = ConstructDlcImageCatalogCoroutine();
                CoroutineRunner.Instance.StartCoroutine(_coroutine);
            }
        }

        private static IEnumerator ConstructDlcImageCatalogCoroutine()
        {
            // Waiting for ready or failed lets the catalog still finish when newsfeed processing
            // fails. The articles are then read as they stand.
            yield return CoroutineUtils.WaitUntil(() => Newsfeed.HasInstance 
                && (Newsfeed.Instance.IsReady || Newsfeed.Instance.HasFailedProcessing));
            CMSLoader.Instance.Dlc.RegisterImages(GetNewsfeedDlcImageList());

            if(PlayerTargetSettings.ShowSelectorEnabled)
            {
                yield return CoroutineUtils.WaitUntil(() => ShowsManager.HasInstance);
                CMSLoader.Instance.Dlc.RegisterImages(ShowsManager.Instance.DlcImagesList);
            }

            CMSLoader.Instance.Dlc.RegisterImages(GetPrivateLobbiesImageList());

            if(PlayerTargetSettings.LiveEventsEnabled)
            {
                yield return CoroutineUtils.WaitUntil(() => LiveEventsManager.HasInstance);
                CMSLoader.Instance.Dlc.RegisterImages(LiveEventsManager.Instance.GetLiveEventsScreenImageIds());
            }

            // The challenge background and the currency icons go into one batch, so they are
            // registered with a single call.
            List<string> otherImages = new List<string>();

            if(PlayerTargetSettings.ChallengesEnabled)
            {
                yield return CoroutineUtils.WaitUntil(() => ChallengesManager.HasInstance);

                otherImages.Add(ChallengesManager.Instance.GetActiveBackgroundId());
            }

            foreach (KeyValuePair<string, Currencies> dictPair in CMSLoader.Instance.CMSData.Currencies)
            {
                // Currencies with an empty icon name add nothing.
                if (dictPair.Value.IconName != "")
                {
                    otherImages.Add(dictPair.Value.IconName);
                }
            }

            CMSLoader.Instance.Dlc.RegisterImages(otherImages);

            // Marked ready only after every registration above. Clearing the enumerator afterwards
            // lets a later call rebuild the catalog.
            CMSLoader.Instance.Dlc.MarkCatalogReady();
            _coroutine = null;
        }

        private static List<string> GetNewsfeedDlcImageList()
        {
            List<string> newsfeedImageIds = new List<string>();
            foreach (Newsfeed.Article newsData in Newsfeed.Instance.Articles)
            {
                foreach (NewsfeedArticlePage page in newsData.Pages)
                {
                    // Removes duplicates across all articles, so two pages sharing an image give
                    // one id. Private lobby ids below are not deduplicated this way.
                    if (newsfeedImageIds.Contains(page.Image) == false)
                    {
                        newsfeedImageIds.Add(page.Image);
                    }
                }
            }
            return newsfeedImageIds;
        }

        private static List<string> GetPrivateLobbiesImageList()
        {
            List<string> privateLobbiesImageIds = new List<string>();
            foreach(var showPair in CMSLoader.Instance.CMSData.PrivateLobbiesShows)
            {
                // Only active shows that have a CMS image contribute an id.
                if(showPair.Value.ShowRef.ShowImageCMS != null && showPair.Value.IsActive)
                {
                    privateLobbiesImageIds.Add(showPair.Value.ShowRef.ShowImageCMS.Id);
                }
            }
            return privateLobbiesImageIds;
        }
    }
}
