/*
 * A UI Text whose content is looked up by key in one table shared by all instances and read from
 * an XML resource under Locale that localeFile names. The table loads on the first lookup and
 * loads again after localeFile changes. In play mode each instance sets its text once when
 * enabled. In edit mode enabled instances subscribe to refreshAll, so FireRefreshAll re-reads the
 * locale and redraws all of them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace MIVEFEN.F260.i18n
{
  public class LocalizedText : Text
  {
    public const   string LOCALE_DIR = "Locale";
    private static Dictionary<string, string> _localization;

    private static Dictionary<string, string> localization {
      get {
        if (_localization == null) {
          _localization = new Dictionary<string, string> ();
        }
        return _localization;
      }
    }

    private static bool initialized;
    private static bool localeChanged;

    public static  string _localeFile;

    public static string localeFile {
      get {
        return _localeFile;
      }
      set {
        // A switch marks the locale unread, so the next lookup reads the new file.
        if (_localeFile != value) {
          localeChanged = true;
          initialized = false;
        }
        _localeFile = value;
      }
    }

    [SerializeField]
    string _key;
    public string key {
      get {
        return _key;
      }
      set {
        // Every character other than a letter, digit or underscore is removed, so "menu.title 2"
        // becomes "menutitle2".
        _key = value == null ? string.Empty : Regex.Replace (value, "[^a-zA-Z0-9_]*", string.Empty);
      }
    }

    public static string GetKey (string key) {
      if (!initialized) {
        ReadLocale ();
      }
      if (localization.ContainsKey (key)) {
        return localization [key];
      } else {
        return string.Empty;
      }
    }

    static event Action refreshAll;

    public static void FireRefreshAll () {
      if ( refreshAll != null ) {
        refreshAll ();
      }
    }

    void EditorRefresh () {
      ReadLocale ();
      text = localizedText;
      SetAllDirty ();
      SetVerticesDirty ();
      SetMaterialDirty ();
      cachedTextGenerator.Invalidate ();
      Canvas.ForceUpdateCanvases ();
    }

    public static void SaveLocalizations () {
      if (!initialized) {
        ReadLocale ();
      }
    }

    [ExecuteInEditMode]
    protected override void OnEnable () {
      if (Application.isPlaying) {
        if (!initialized) {
          ReadLocale ();
        }
        text = localizedText;
        SetAllDirty ();
        SetVerticesDirty ();
        SetMaterialDirty ();
        cachedTextGenerator.Invalidate ();
        Canvas.ForceUpdateCanvases ();
      } else {
        // Removing the handler first stops repeated enables from subscribing it twice.
        refreshAll -= EditorRefresh;
        refreshAll += EditorRefresh;
        EditorRefresh ();
      }
      base.OnEnable ();
    }

    [ExecuteInEditMode]
    protected override void OnDisable () {
      if (!Application.isPlaying) {
        refreshAll -= EditorRefresh;
      }
      base.OnDisable ();
    }

    public static void ReadLocale () {
      if (string.IsNullOrEmpty (localeFile)) {
        // This goes through the setter, which clears initialized until the end of this method.
        localeFile = "defaultLocale";
      }
      TextAsset text = Resources.Load <TextAsset> (LOCALE_DIR + "/" + localeFile);
      if (text != null) {
        XmlDocument doc = new XmlDocument ();
        // With no resolver, the XML cannot pull in external resources.
        doc.XmlResolver = null;
        doc.LoadXml (text.text);
        XmlNode nodesRoot = doc ["resources"];
        if (nodesRoot.HasChildNodes) {
          for (int i = 0; i < nodesRoot.ChildNodes.Count; i++) {
            if (nodesRoot.ChildNodes [i].Name == "string") {
              // Each string element maps its name attribute to its inner text, and a later
              // duplicate name overwrites an earlier one.
              localization [nodesRoot.ChildNodes [i].Attributes ["name"].Value] = nodesRoot.ChildNodes [i].InnerText;
            }
          }
        }
      }
      // This is set even when the resource is missing, so lookups then return empty without trying
      // to read again.
      initialized = true;
    }

    public string localizedText {
      get {
        if (!initialized) {
          ReadLocale ();
        }
        if (!string.IsNullOrEmpty (key) && localization.ContainsKey (key)) {
          return localization [key];
        }
        return string.Empty;
      }
      set {
        if (!initialized) {
          ReadLocale ();
        }
        // The table is static, so every instance with this key sees the new value.
        localization [key] = value;
      }
    }
  }
}
