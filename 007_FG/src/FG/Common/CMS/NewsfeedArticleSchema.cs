/*
 * Models a newsfeed article loaded from the CMS: a display window, a priority and an array of
 * pages. Each page holds optional localised texts, an image string, a deeplink and parameter lists
 * for its start and end descriptions.
 */
using System;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	[CMSGroup("newsfeed", false)]
	public class NewsfeedArticleSchema : CMSDataGroup
	{
		/// <summary>
		/// The start time of the article.
		/// </summary>
		[CMSField("starts_at")]
		public DateTime StartsAt { get; private set; }

		/// <summary>
		/// The end time of the article.
		/// </summary>
		[CMSField("ends_at")]
		public DateTime EndsAt { get; private set; }


		/// <summary>
		/// Priority for determining what should be shown.
		/// </summary>
		[CMSDefault(0)]
		[CMSField("priority")]
		public int Priority { get; private set; }


		/// <summary>
		/// All article pages.
		/// </summary>
		[CMSField("pages")]
		[CMSDefault(null)]
		public NewsfeedArticlePage[] Pages { get; private set; }
	}

	/// <summary>
	/// Every page field defaults to null when absent, except Image, which defaults to an empty
	/// string, so consumers must null-check each reference and array.
	/// </summary>
	public class NewsfeedArticlePage : CMSDataCollection
	{
		[CMSReference]
		[CMSDefault(null)]
		[CMSField("header")]
		public LocalisedString Header { get; private set; }
		
		[CMSReference]
		[CMSDefault(null)]
		[CMSField("title")]
		public LocalisedString Title { get; private set; }

		[CMSDefault(null)]
		[CMSReference]
		[CMSField("message")]
		public LocalisedString Message { get; private set; }

		[CMSField("image")]
		[CMSDefault("")]
		public string Image { get; private set; }

		[CMSDefault(null)]
		[CMSReference]
		[CMSField("deeplink")]
		public DeeplinkSchema Deeplink { get; private set; }
		
		
		/// <summary>
		/// Unlike the article's DateTime window, a page's StartsAt and EndsAt are references to
		/// localised text. Each is paired with its own description parameter array.
		/// </summary>
		[CMSReference]
		[CMSField("starts_at")]
		[CMSDefault(null)]
		public LocalisedString StartsAt { get; private set; }
		[CMSField("starts_at_description")]
		[CMSDefault(null)]
		public DescriptionParameter[] StartsAtDescription { get; private set; }

		
		[CMSField("ends_at")]
		[CMSReference]
		[CMSDefault(null)]
		public LocalisedString EndsAt { get; private set; }

		[CMSDefault(null)]
		[CMSField("ends_at_description")]
		public DescriptionParameter[] EndsAtDescription { get; private set; }
	}
}
