/*
 * Button with extra bindable properties: font-name strings, plus an integer autoId that
 * AnnouncementCell and VideosCell use to tag a button with its row's ID.
 */
using System;using Xamarin.Forms;
namespace ZenreNex
{
  public class ExtendedButton : Button
  {
    [Obsolete("This is now obsolete. Please rather use FontName and FriendlyFontName to cover all platforms.")]
    public static readonly BindableProperty FontNameAndroidProperty = BindableProperty.Create((ExtendedLabel p) => p.FontNameAndroid, string.Empty);
    [Obsolete("This is now obsolete. Please rather use FontName and FriendlyFontName to cover all platforms.")]
    public static readonly BindableProperty FontNameIosProperty = BindableProperty.Create((ExtendedLabel p) => p.FontNameIOS, string.Empty);
    public static readonly BindableProperty FontNameProperty = BindableProperty.Create((ExtendedLabel p) => p.FontName, string.Empty);
    /// <summary>
    /// Defaults to -1, so a button whose autoId was never set reads -1.
    /// </summary>
    public static readonly BindableProperty autoIdProperty = BindableProperty.Create((ExtendedButton p) => p.autoId, -1);

    public ExtendedButton()
    {
    }

    [Obsolete("This is now obsolete. Please rather use FontName and FriendlyFontName to cover all platforms.")]
    public string FontNameAndroid
    {
      get { return (string)GetValue(FontNameAndroidProperty); }
      set { SetValue(FontNameAndroidProperty, value); }
    }

    [Obsolete]
    public string FontNameIOS
    {
      get { return (string)GetValue(FontNameIosProperty); }
      set { SetValue(FontNameIosProperty, value); }
    }

    /// <summary>
    /// Stored in FontNameProperty, with an empty string as the default.
    /// </summary>
    public string FontName
    {
      get { return (string)GetValue(FontNameProperty); }
      set { SetValue(FontNameProperty, value); }
    }

    /// <summary>
    /// Backed by autoIdProperty, so it can be bound like any other bindable property, and the list
    /// cells assign it from the row's ID in SetupCell.
    /// </summary>
    public int autoId
    {
      get { return (int)GetValue(autoIdProperty); }
      set { SetValue(autoIdProperty, value); }
    }
  }
}
