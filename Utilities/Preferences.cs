/*
 * Holds an XML preferences document, loaded from a file or a string, and reads and writes values
 * at dotted paths that QualifiedPath turns into absolute XPath under an optional prefix. Plain
 * values are element text; colors are A, R, G and B attributes and fonts Family, Size and Style
 * attributes. Item and UpdateDataElement throw on a missing path, while ItemEx and
 * UpdateDataElementEx create it through AddNode. Color and font problems go into Errors with a
 * fallback value rather than an exception. A Load must precede any member that reads the document,
 * and updates set the flag that Save checks before writing back.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace Utilities
{
    public class Preferences
    {
        #region Fields
        /// <summary>
        /// Set by every update method and by AddNode; Save writes nothing while it is false.
        /// </summary>
        private bool _ChangesMade;
        private string _Title;
        private string _SourceFile;
        /// <summary>
        /// Kept in XPath form, a leading slash with slashes between names as PathF builds it; when
        /// empty, paths start at the document root.
        /// </summary>
        private string _Prefix;
        private XmlDocument _Master;
        /// <summary>
        /// Created from the document element at load time; GetColor, IsColorEmpty and Font select
        /// through it, while the other reads use _Master directly.
        /// </summary>
        private XPathNavigator _Navigator;
        /// <summary>
        /// Supplies the sorted list of installed font family names that Font checks each family
        /// against.
        /// </summary>
        private PreferencesManager _Controller;
        private ErrorList _Errors;
        /// <summary>
        /// Once a Save or SaveAs has failed, later failures on this instance no longer show a
        /// message box; nothing here clears it again.
        /// </summary>
        private bool _SaveError;
        #endregion
        
        #region Constructors
        public Preferences(PreferencesManager controller, string title)
        {
            // _Master stays null until one of the Load overloads runs, so any member that touches
            // the document needs a Load first.
            _Title = title;
            _SourceFile = String.Empty;
            _Prefix = String.Empty;
            _ChangesMade = false;
            _Controller = controller;
            _Errors = new ErrorList();
        }
        #endregion

        #region Properties
        public string SourceFile { get { return _SourceFile; } }
        #endregion

        public void Load(string PreferencesPath, string PreferencesFile, bool CreateNewFile)
        {
            // With CreateNewFile, a missing folder is created and a missing file is seeded by
            // copying the file of the same name from the executable's folder; an existing file is
            // never overwritten.
            if (CreateNewFile)
            {
                if (!Directory.Exists(PreferencesPath))
                {
                    Directory.CreateDirectory(PreferencesPath);
                }

                if (!File.Exists(Path.Combine(PreferencesPath, PreferencesFile)))
                {
                    // Currently the defaults are store in the exe path of the program
                    // (~\Nano 100 Configuration Tools Vxxxx)
                    
                    // Get the path where the exe is located (GetCurrentDirectory unreliable in Vista)
                    string exePath = System.Windows.Forms.Application.ExecutablePath;
                    exePath = Path.GetDirectoryName(exePath);

                    // If no default file sits next to the executable, File.Copy throws and nothing
                    // is loaded.
                    File.Copy(Path.Combine(exePath, PreferencesFile), Path.Combine(PreferencesPath, PreferencesFile));
                }
            }

            _SourceFile = Path.Combine(PreferencesPath, PreferencesFile);
            
            _Master = new XmlDocument();
            // With no resolver, external DTDs and entities that the file refers to are not fetched
            // during loading.
            _Master.XmlResolver = null;
            _Master.Load(_SourceFile);

            _Navigator = _Master.DocumentElement.CreateNavigator();
        }

        /// <summary>
        /// Clearing _SourceFile marks these preferences as not file based, so Save throws once
        /// changes are made, while SaveAs can still write them to a chosen file.
        /// </summary>
        public void Load(string Preferences)
        {
            // Load Preferences from a text string
            _SourceFile = String.Empty;

            _Master = new XmlDocument();
            _Master.XmlResolver = null;
            _Master.LoadXml(Preferences);

            _Navigator = _Master.DocumentElement.CreateNavigator();
        }

        public void UpdateDataElement(string Path, string Value)
        {
            // Fails if Path doesn't exist.
            // To add a new element use AddNode then UpdateDataElement

            string FullPath = QualifiedPath(Path);
            XmlNode Node = _Master.SelectSingleNode(FullPath);

            if (Node == null)
            {
                throw new Exception("Preferences:UpdateDataElement: Path " + Path + " does not exist in document " + _SourceFile);
            }

            // Setting InnerText replaces all content of the element, child elements included, with
            // this single text.
            Node.InnerText = Value;
            
            _ChangesMade = true;
        }

        public void UpdateDataElementEx(string path, string value)
        {
            string fullPath = QualifiedPath(path);
            XmlNode node = _Master.SelectSingleNode(fullPath);

            if (node == null)
            {
                // AddNode receives the already qualified path, so the prefix is not applied twice;
                // the node is then looked up again because AddNode returns nothing.
                AddNode(fullPath, String.Empty);
                node = _Master.SelectSingleNode(fullPath);
            }

            node.InnerText = value;

            _ChangesMade = true;
        }

        public void UpdateColorElement(string Path, Color Value)
        {
            string PathName = QualifiedPath(Path);
            XmlNode Node = _Master.SelectSingleNode(PathName);
            
            if (Node == null)
            {
                throw new Exception("Preferences:UpdateFontElement: Path " + Path + " does not exist in document " + _SourceFile);
            }
            
            XmlAttributeCollection attributes = Node.Attributes;

            // SetNamedItem replaces an attribute of the same name, so repeated updates overwrite
            // A, R, G and B instead of adding copies; each channel is written as a decimal from 0
            // to 255.
            XmlAttribute newAttribute = _Master.CreateAttribute("A");
            // Use language indepedent conversions
            newAttribute.Value = System.Convert.ToString(Value.A);
            attributes.SetNamedItem(newAttribute);

            newAttribute = _Master.CreateAttribute("R");
            // Use language indepedent conversions
            newAttribute.Value = System.Convert.ToString(Value.R);
            attributes.SetNamedItem(newAttribute);

            newAttribute = _Master.CreateAttribute("G");
            // Use language indepedent conversions
            newAttribute.Value = System.Convert.ToString(Value.G);
            attributes.SetNamedItem(newAttribute);

            newAttribute = _Master.CreateAttribute("B");
            // Use language indepedent conversions
            newAttribute.Value = System.Convert.ToString(Value.B);
            attributes.SetNamedItem(newAttribute);

            _ChangesMade = true;

        }

        public void UpdateFontElement(string Path, Font Value)
        {
            string PathName = QualifiedPath(Path);
            XmlNode Node = _Master.SelectSingleNode(PathName);
            
            if (Node == null)
            {
                throw new Exception("Preferences:UpdateFontElement: Path " + Path + " does not exist in document " + _SourceFile);
            }
            
            XmlAttributeCollection attributes = Node.Attributes;

            XmlAttribute newAttribute = _Master.CreateAttribute("Family");
            newAttribute.Value = Value.FontFamily.Name;
            attributes.SetNamedItem(newAttribute);

            // Invariant formatting writes a size of 8.25 as "8.25" under every culture, which
            // matches the invariant parse in Font.
            newAttribute = _Master.CreateAttribute("Size");
            // Use language indepedent conversions
            newAttribute.Value = System.Convert.ToString(Value.Size, System.Globalization.NumberFormatInfo.InvariantInfo);
            attributes.SetNamedItem(newAttribute);

            // Only one style is stored and later checks override earlier ones, so the precedence
            // is Underline, then Italic, then Bold; a bold italic font is saved as Italic, and
            // strikeout is not recorded.
            newAttribute = _Master.CreateAttribute("Style");
            newAttribute.Value = Resources.UIResources_Invariant.Preferences_Regular;
            if (Value.Bold) newAttribute.Value = Resources.UIResources_Invariant.Preferences_Bold;
            if (Value.Italic) newAttribute.Value = Resources.UIResources_Invariant.Preferences_Italic;
            if (Value.Underline) newAttribute.Value = Resources.UIResources_Invariant.Preferences_Underline;
            attributes.SetNamedItem(newAttribute);

            _ChangesMade = true;
        }

        public void Save()
        {
            // This return comes before the source file check, so unchanged string-loaded
            // preferences pass silently; a successful save leaves _ChangesMade set, so a later
            // call writes again.
            if (!_ChangesMade) { return; }

            if (_SourceFile == String.Empty)
            {
                throw new Exception("Preferences:Save You are attempting to save non file based preferences to a file");
            }

            try
            {
                _Master.Save(_SourceFile);
            }
            catch (Exception e)
            {
                // Save failures are not rethrown; the first one on this instance shows a message
                // with the title and the exception text, and later ones only keep _SaveError set.
                if (!_SaveError)
                {
                    System.Windows.Forms.MessageBox.Show(RichText.Format(String.Format(Utilities.Resources.UIResources.Preferences_Error_UnableToSave, _Title, e.Message)));
                }
                _SaveError = true;
            }
        }

        /// <summary>
        /// Writes whether or not changes were made and leaves _SourceFile unchanged, so a later
        /// Save still targets the loaded file.
        /// </summary>
        public void SaveAs(string FileName)
        {
            try
            {
                _Master.Save(FileName);
            }
            catch (Exception e)
            {
                if (!_SaveError)
                {
                    System.Windows.Forms.MessageBox.Show(RichText.Format(String.Format(Utilities.Resources.UIResources.Preferences_Error_UnableToSave, _Title, e.Message)));
                }
                _SaveError = true;
            }
        }

        public bool ChangesMade
        {
            get { return _ChangesMade; }
            set { _ChangesMade = value; }
        }

        public string Prefix
        {
            // The getter turns slashes back into dots: setting "Nano.Dialog Compare" stores
            // "/Nano/Dialog_Compare", which reads back as ".Nano.Dialog_Compare".
            get { return _Prefix.Replace("/", "."); }
            set { _Prefix = PathF(value); }
        }

        public string Item(string Path)
        {
            string NewPath = QualifiedPath(Path);
            XmlNode Node = _Master.SelectSingleNode(NewPath);

            // A missing path is an exception here; ItemEx is the variant that creates the node
            // with a default value instead.
            if (Node == null)
            {
                throw new Exception("Preferences:Item: Path " + QualifiedPath(Path) + " does not exist in document " + _SourceFile);
            }

            return Node.InnerText;
        }

        /// <summary>
        /// Static and independent of any instance; it returns the whole file as raw text without
        /// parsing it.
        /// </summary>
        public static string Content(string preferencesFilePath)
        {
            string content = string.Empty;

            using (StreamReader sr = new StreamReader(preferencesFilePath))
            {
                content = sr.ReadToEnd();
                sr.Close();
            }

            return content;
        }

        /// <summary>
        /// Reads the file from disk rather than this instance's document, so unsaved changes are
        /// absent; the overload without arguments returns the in-memory XML instead.
        /// </summary>
        public string GetPreferencesContent(string PreferencesPath, string PreferencesFile)
        {
            string Contents = string.Empty;

            using (StreamReader sr = new StreamReader(Path.Combine(PreferencesPath, PreferencesFile)))
            {
                Contents = sr.ReadToEnd();
                sr.Close();
            }
            return Contents;
        }

        public string GetPreferencesContent()
        {
            return _Master.OuterXml;
        }

        public ErrorList Errors
        {
            get { return _Errors; }
            set { _Errors = value; }
        }

        public bool IsColorEmpty(string path)
        {
            // Returns the color as found in the Settings at Path
            string fullPath = QualifiedPath(path);
            XPathNodeIterator pathNodeIterator = _Navigator.Select(fullPath);
            // MoveNext positions the iterator on the first match before the private overload reads
            // its attributes.
            pathNodeIterator.MoveNext();
            return IsColorEmpty(pathNodeIterator);
        }

        private bool IsColorEmpty(XPathNodeIterator Nodes)
        {
            // GetAttribute returns an empty string for an absent attribute, so a color counts as
            // empty when any of the four channels is missing or blank.
            if (Nodes.Current.GetAttribute("A", String.Empty) == String.Empty ||
                    Nodes.Current.GetAttribute("R", String.Empty) == String.Empty ||
                    Nodes.Current.GetAttribute("G", String.Empty) == String.Empty ||
                    Nodes.Current.GetAttribute("B", String.Empty) == String.Empty)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The existence check, the added node and the update all use prefTo's document and prefix.
        /// </summary>
        public void CopyColor(Preferences prefTo, Preferences prefFrom, string path)
        {
            // Copies color from the 'prefFrom' instance to the 'prefTo' instance

            Color sourceColor = prefFrom.GetColor(path);

            // If prefFrom lacks a complete color, sourceColor is Color.Red with the error in
            // prefFrom.Errors, and that red is what gets written to prefTo.
            string fullPath = prefTo.QualifiedPath(path);
            XmlNode node = prefTo._Master.SelectSingleNode(fullPath);

            if (node == null)
            {
                prefTo.AddNode(fullPath, "");
            }

            prefTo.UpdateColorElement(path, sourceColor);
        }

        public Color GetColor(string Path)
        {
            // Returns the color as found in the Settings at Path
            string fullPath = QualifiedPath(Path);
            XPathNodeIterator pathNodeIterator = _Navigator.Select(fullPath);
            pathNodeIterator.MoveNext();
            int A = 0, R, G, B = 255;

            // An incomplete color is recorded in Errors and Color.Red is returned instead of an
            // exception, so callers see the problem only through Errors.
            if (IsColorEmpty(pathNodeIterator))
            {
                _Errors.Add(String.Format(Utilities.Resources.UIResources.Preferences_Error_Color, fullPath, _SourceFile));
                return Color.Red;
            }

            // Only missing attributes are caught by the check above; non-numeric text makes
            // Convert.ToInt32 throw.
            A = Convert.ToInt32(pathNodeIterator.Current.GetAttribute("A", String.Empty));
            R = Convert.ToInt32(pathNodeIterator.Current.GetAttribute("R", String.Empty));
            G = Convert.ToInt32(pathNodeIterator.Current.GetAttribute("G", String.Empty));
            B = Convert.ToInt32(pathNodeIterator.Current.GetAttribute("B", String.Empty));

            // FromArgb throws unless each value lies between 0 and 255, so a stored R of "300"
            // fails here.
            return Color.FromArgb(A, R, G, B);
        }
        
        public Font Font(string Path)
        {
            // Returns the Font at Path
            string fullPath = QualifiedPath(Path);
            XPathNodeIterator pathNodeIterator = _Navigator.Select(fullPath);
            
            pathNodeIterator.MoveNext();

            // Fonts are not language specific (Regions as per the UK/US)
            // even though they do not contain '.'s numerics may have Culture significance

            // Font Family
            string family;
            family = pathNodeIterator.Current.GetAttribute("Family", String.Empty);
            
            // Check for Font Family
            if (_Controller.Fonts.BinarySearch(family) < 0)
            {
                // BinarySearch relies on the manager's list being sorted, which its constructor
                // ensures; a missing or uninstalled family is recorded and replaced by Arial.
                _Errors.Add(String.Format(Resources.UIResources.Preferences_Error_Font, family, fullPath, _SourceFile));
                family = "Arial";
            }

            // Font Size & Style
            float size = 0f;
            string style = Resources.UIResources_Invariant.Preferences_Regular;
            // Strikeout serves only as a marker meaning that the style text matched none of the
            // four names checked below.
            FontStyle fontStyle = FontStyle.Strikeout;

            // Find the Font attribute setting for size and bold etc.
            if (pathNodeIterator.Current.GetAttribute("Size", String.Empty) == String.Empty ||
                    pathNodeIterator.Current.GetAttribute("Style", String.Empty) == String.Empty)
            {
                // With Size or Style missing, size stays 0 and style stays Regular; the Font
                // constructor rejects a size of 0, so the catch below records a second error and
                // returns Arial 10.
                _Errors.Add(String.Format(Resources.UIResources.Preferences_Error_Font, family, fullPath, _SourceFile));
            }
            else
            {
                // Parsed with invariant formatting to match UpdateFontElement, so "8.25" reads
                // back as 8.25 under every culture.
                size = Convert.ToSingle(pathNodeIterator.Current.GetAttribute("Size", String.Empty), System.Globalization.NumberFormatInfo.InvariantInfo);
                style = pathNodeIterator.Current.GetAttribute("Style", String.Empty);
            }

            if (style == Resources.UIResources_Invariant.Preferences_Bold)
                fontStyle = FontStyle.Bold;
            if (style == Resources.UIResources_Invariant.Preferences_Italic)
                fontStyle = FontStyle.Italic;
            if (style == Resources.UIResources_Invariant.Preferences_Regular)
                fontStyle = FontStyle.Regular;
            if (style == Resources.UIResources_Invariant.Preferences_Underline)
                fontStyle = FontStyle.Underline;

            // Check for illegal Font Style
            if (fontStyle.Equals(FontStyle.Strikeout))
            {
                // An unrecognised style text is recorded and replaced by Regular rather than
                // failing the read.
                _Errors.Add(String.Format(Resources.UIResources.Preferences_Error_FontStyle, style, fullPath, _SourceFile));
                fontStyle = FontStyle.Regular;
            }

            try
            {
                return new Font(family, size, fontStyle);
            }
            catch (Exception ex)
            {
                // Any failure building the font is recorded with the family, size and style text,
                // and Arial 10 Regular is returned in its place.
                _Errors.Add(String.Format(Resources.UIResources.Preferences_Error_FontException, family + " " + size + " " + style, fullPath, _SourceFile, ex.Message));
                return new Font("Arial", 10, FontStyle.Regular);
            }
        }

        private string QualifiedPath(string Target)
        {
            StringBuilder path;

            // With Prefix set to "/Nano", "Dimensions.Size" becomes "/Nano/Dimensions/Size"; with
            // no prefix it becomes "/Dimensions/Size".
            if (!_Prefix.Length.Equals(0))
            {
                path = new StringBuilder();
                path.Append(_Prefix);
                path.Append(PathF(Target));

                return path.ToString();
            }
            else
            {
                return PathF(Target);
            }
        }

        private string PathF(string Target)
        {
            // Dots become element separators and spaces become underscores, because XML element
            // names cannot contain spaces; the leading "/" makes every result an absolute path.
            Target = Target.Replace(".", "/");
            Target = Target.Replace(" ", "_");
            return "/" + Target;
        }

        public string ItemEx(string path, string defaultValue)
        {
            string fullPath = QualifiedPath(path);
            XmlNode node = _Master.SelectSingleNode(fullPath);

            if (node == null)
            {
                // A missing path is created with the default as its text and counts as a change,
                // so the next Save writes it.
                AddNode(fullPath, defaultValue);
                return defaultValue;
            }

            return node.InnerText;
        }

        private void AddNode(string path, string defaultValue)
        {// Adds a node to the Preferences Xml

            // We need the node that must already exist as the parent.
            // eg /Nano/DialogCompareBlock/Dimensions/Size/Width, there must be a '/Nano' root element.

            string[] splitPath = path.Split(new String[] { "/" }, StringSplitOptions.RemoveEmptyEntries);

            // The path must hold at least one segment, since "/" alone gives an empty array and
            // indexing it throws.
            StringBuilder currentPath = new StringBuilder();
            currentPath.Append("/");
            currentPath.Append(splitPath[0]);
            XmlNode currentNode = _Master.SelectSingleNode(currentPath.ToString());

            // Walks down one level per segment; a path naming only the root skips the loop, adds
            // nothing and still marks a change.
            for (int i = 1; i < splitPath.Length; i++)
            {
                if (currentNode == null)
                {
                    // Reached on the first pass when the first segment does not name the root
                    // element.
                    throw new Exception("There should be at least the /Nano node in the preferences XML string.");
                }

                currentPath.Append("/");
                currentPath.Append(splitPath[i]);

                if (_Master.SelectSingleNode(currentPath.ToString()) == null)
                {
                    // Only the last segment gets the default text; intermediate elements are
                    // created empty.
                    XmlElement newNode = _Master.CreateElement(splitPath[i]);
                    if (i == (splitPath.Length - 1))
                    {
                        newNode.InnerText = defaultValue;
                    }

                    // PrependChild places the new element before its siblings, so added settings
                    // appear first under their parent.
                    currentNode.PrependChild(newNode);

                }

                // Looked up again rather than reusing newNode, so existing and newly created
                // levels are handled the same way.
                currentNode = _Master.SelectSingleNode(currentPath.ToString());
            }
            _ChangesMade = true;
        }
    }

}
