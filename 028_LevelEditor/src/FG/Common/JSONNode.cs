using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace FG.Common
{
	/// <summary>
	/// A node is unset, a string, number or bool, or an object or array whose children sit in
	/// _array. Error and Search are static, so every node and every parse shares them.
	/// </summary>
	public class JSONNode
	{
		private const string Indent = "    ";

		public enum JSONType
		{
			EUnset,
			EString,
			ENumber,
			EBool,
			EObject,
			EArray
		}

		private JSONType type = JSONType.EUnset;
		private string _string = "";
		private bool _bool = false;
		private float _number = 0.0f;
		private string name = null;
		private List<JSONNode> _array = null;

		private static string Error = "";
		private static string Search = "";
		/// <summary>
		/// Numbers are written and parsed with this one culture, so the decimal separator stays '.'
		/// whatever the machine's culture is.
		/// </summary>
		private static readonly CultureInfo Culture = new CultureInfo("en-GB");

		public JSONNode(string _name)
		{
			name = _name;
		}

		/// <summary>
		/// True if any character of _search appears in _name. An empty _search always gives false.
		/// </summary>
		private bool contains(string _name, string _search)
		{
			foreach (var search in _search)
			{
				foreach (var character in _name)
				{
					if (character == search) return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Only works on a node already made an object or array, since _array must exist. It
		/// returns null on failure, so a chained .set() on the result would throw.
		/// </summary>
		public JSONNode create(string _name)
		{
			// Steps:
			// Check name string for invalid characters; currently, only " is invalid.
			// Check type of node this is, so we know what to do
			// Create JSONNode with _name and add to list
			if (contains(_name, "\""))
			{
				// Names are written out between quotes without escaping, so a quote in a name
				// would break the output.
				Report("Can't have a \" in node's name");
				return null;
			}
			else
			{
				JSONType assignedType = JSONType.EUnset;
				if (type == JSONType.EObject)
				{
					foreach (var k in _array)
					{
						if (k.name == _name)
						{
							Report("Duplicate name '" + _name + "' in object.");
							return null;
						}
					}
				}
				else if (type == JSONType.EArray)
				{
					if (_array.Count > 0)
					{
						// New array elements take the type of element 0. A later set() of a
						// different kind is then refused, which keeps arrays to one type.
						assignedType = _array[0].type;
					}
				}
				else
				{
					Report("Can only make sub-objects in an array or object.");
					return null;
				}

				JSONNode toReturn = new JSONNode(_name);
				toReturn.type = assignedType;
				_array.Add(toReturn);

				return toReturn;
			}
		}

		/// <summary>
		/// The lookup is optional, so a missing child is created without an error being logged.
		/// create can still return null.
		/// </summary>
		public JSONNode getOrCreate(string _name)
		{
			JSONNode node = getNode(_name, true);

			if (node == null)
			{
				return create(_name);
			}

			return node;
		}

		/// <summary>
		/// A node's type is fixed by the first set. Setting the same type again overwrites the
		/// value.
		/// </summary>
		public void set(string value)
		{
			if (type != JSONType.EUnset && type != JSONType.EString)
			{
				Report("Can't set a non-string node to a string node.");
				return;
			}

			_string = value;
			type = JSONType.EString;
		}

		public void set(bool value)
		{
			if (type != JSONType.EUnset && type != JSONType.EBool)
			{
				Report("Can't set a non-bool node to a bool node.");
				return;
			}

			_bool = value;
			type = JSONType.EBool;
		}

		public void set(float value)
		{
			if (type != JSONType.EUnset && type != JSONType.ENumber)
			{
				Report("Can't set a non-number node to a number node.");
				return;
			}

			_number = value;
			type = JSONType.ENumber;
		}

		public JSONNode setObject()
		{
			if (type != JSONType.EUnset && type != JSONType.EObject)
			{
				Report("Can't set a non-object node to an object node.");
				return null;
			}

			// setObject and setArray only succeed once per node. A second call finds _array
			// allocated, reports and returns null.
			if (_array != null)
			{
				Report("Internal listing has already been assigned memory.");
				return null;
			}

			type = JSONType.EObject;
			_array = new List<JSONNode>();
			return this;
		}

		public JSONNode setArray()
		{
			if (type != JSONType.EUnset && type != JSONType.EArray)
			{
				Report("Can't set a non-array node to an array node.");
				return null;
			}

			if (_array != null)
			{
				Report("Internal listing has already been assigned memory.");
				return null;
			}

			type = JSONType.EArray;
			_array = new List<JSONNode>();
			return this;
		}

		/// <summary>
		/// Removes only the first child with that name. create keeps object names unique, but add()
		/// does not check.
		/// </summary>
		public void remove(string _name)
		{
			// If the node is not array object, return
			// Search through the array, and remove the required name as appropriate.
			if (type != JSONType.EObject || _array == null) return;

			for (int i = 0; i < _array.Count; i++)
			{
				if (_array[i].name == _name)
				{
					_array.RemoveRange(i, 1);
					return;
				}
			}
		}

		public void remove(List<JSONNode> removal)
		{
			// If the node is not array object, return
			// Search through the array, and remove the required name as appropriate.
			if (type != JSONType.EObject || _array == null) return;

			// Matches by reference, so only the exact node instances passed in are removed.
			foreach (var remove in removal)
			{
				_array.Remove(remove);
			}
		}

		/// <summary>
		/// No type or duplicate-name check. On a node with no list, _array is null and this throws.
		/// </summary>
		public void add(JSONNode addition)
		{
			_array.Add(addition);
		}

		public void remove(string[] removal)
		{
			// If the node is not array object, return
			// Search through the array, and remove the required names as appropriate.
			if (type != JSONType.EObject || _array == null) return;

			foreach (var remove in removal)
			{
				for (int i = 0; i < _array.Count; i++)
				{
					if (_array[i].name == remove)
					{
						_array.RemoveAt(i);
						break;
					}
				}
			}
		}

		public void add(List<JSONNode> addition)
		{
			foreach (var add in addition)
			{
				_array.Add(add);
			}
		}

		public bool IsType(JSONType type)
		{
			return type == this.type;
		}

		/// <summary>
		/// The "; " separator is skipped for an empty message, so Report() with no text adds
		/// nothing.
		/// </summary>
		private void AddError(string message)
		{
			if (Error.Length > 0 && message.Length > 0) Error += "; ";

			Error += message;
		}

		/// <summary>
		/// Returns one dictionary per element of the branch's list. A label missing from an element
		/// is left out of its dictionary rather than stored as null. Returns null if the branch is
		/// missing or has no list.
		/// </summary>
		public List<Dictionary<string, JSONNode>> GetAllLabelsInBranch(string[] labels, string branch)
		{
			var branchNode = getNode(branch, true);
			
			if (branchNode == null)
			{
				return null;
			}

			var possibleNodes = branchNode.getArray(0);
			
			if (possibleNodes == null)
			{
				return null;
			}

			var nodes = new List<Dictionary<string, JSONNode>>(possibleNodes.Count);

			foreach (JSONNode node in possibleNodes)
			{
				var dictionary = new Dictionary<string, JSONNode>();
				
				foreach (var label in labels)
				{
					var optionalNode = node.getNode(label, true);
					
					if (optionalNode != null)
					{
						dictionary[label] = optionalNode;
					}
				}
				
				nodes.Add(dictionary);
			}

			return nodes;
		}

		/// <summary>
		/// Name lookup only searches objects. An array or scalar node always returns null here.
		/// </summary>
		public JSONNode getNode(string _search, bool _optional)
		{
			// If the search name contains a :, it's using a 'deep search' to locate a node.
			if (_search.Contains(":"))
			{
				return getNestedNode(_search, _optional);
			}

			if (type == JSONType.EObject)
			{
				foreach (var node in _array)
				{
					if (_search == node.name)
					{
						return node;
					}
				}
			}

			if (!_optional)
			{
				// This lookup is optional, so building the error text cannot report again.
				string titleName = (getNode("Name", true)?.getString()) ?? "Unknown";
				Report(titleName + " - Unable to find " + _search);
			}

			return null;
		}

		/// <summary>
		/// Checks that the first 'depth' segments of the search path already resolve in the tree
		/// built so far. Depth 0 always passes.
		/// </summary>
		private bool depthCheckGoingIntoNest(int depth, List<string> searches)
		{
			// Going into a nest requires a specific depth
			if (depth == 0)
			{
				return true;
			}

			// If we're too deep, expect failure
			if (depth > searches.Count)
			{
				return false;
			}

			string subSearch = StringTogether(searches.GetRange(0, depth));

			return getNestedNode(subSearch, true) != null;
		}

		/// <summary>
		/// True only at full search depth, when the whole path resolves.
		/// </summary>
		private bool depthCheckComingOutOfNest(int depth, List<string> searches)
		{
			// When we're coming out of a nest, the result should also exist for the deep search
			// This also prevents us going too deep, as it will also become false then
			if (depth != searches.Count) return false;

			string subSearch = StringTogether(searches.GetRange(0, depth));

			return getNestedNode(subSearch, true) != null;
		}

		/// <summary>
		/// ["Level","Items","2"] becomes "Level:Items:2". An empty list gives "".
		/// </summary>
		public static string StringTogether(List<string> strings)
		{
			string toReturn = "";
			foreach (var s in strings)
			{
				if (toReturn.Length > 0)
				{
					toReturn += ":";
				}

				toReturn += s;
			}

			return toReturn;
		}

		/// <summary>
		/// "Level:Items:2:Name" reads child "Level", then "Items", then element 2, then "Name". An
		/// empty segment, as in "a::b" or a trailing ':', returns null. A numeric segment on an
		/// object also gives null.
		/// </summary>
		private JSONNode getNestedNode(string _search, bool optional = false)
		{
			// Split the search term up
			string[] toSearch = _search.Split(':');
			JSONNode currentNode = this;
			// Dig down
			foreach (string search in toSearch)
			{
				if (search.Length == 0)
				{
					return null;
				}

				if (int.TryParse(search, out var index))
				{
					currentNode = currentNode.getNode(index);
				}
				else
				{
					currentNode = currentNode.getNode(search, optional);
				}

				if (currentNode == null)
				{
					break;
				}
			}

			return currentNode;
		}

		public JSONNode getNode(int index)
		{
			if (type == JSONType.EArray)
			{
				// An index past the end gives null and logs nothing, whatever the caller's
				// optional flag.
				return index < _array.Count ? _array[index] : null;
			}

			return null;
		}

		/// <summary>
		/// The getters do not check the type. A node of another type returns the default: "", 0 or
		/// false.
		/// </summary>
		public string getString()
		{
			return _string;
		}

		/// <summary>
		/// Truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
		/// </summary>
		public int getInt()
		{
			return (int) _number;
		}

		public bool getBool()
		{
			return _bool;
		}

		public float getFloat()
		{
			return _number;
		}

		/// <summary>
		/// An amount of 0 or less skips the count check. The live list is returned, so changes to
		/// it change this node.
		/// </summary>
		public List<JSONNode> getArray(int amount)
		{
			if (amount > 0 && (_array == null || _array.Count != amount))
			{
				Report("Expecting " + amount + " elements, but have " + (_array != null ? _array.Count.ToString() : "null"));
				return null;
			}

			return _array;
		}

		public byte[] getArrayAsBytes(int amount)
		{
			if (type != JSONType.EArray)
			{
				Report("Asking for a byte array from a node with no array.");
				return null;
			}

			if (_array.IsNullOrEmpty())
			{
				Report("Array being asked for bytes is null or empty.");
				return null;
			}

			// Only element 0 is type-checked. Each value is truncated to int and then cast, so in
			// the default unchecked context 300 becomes 44.
			if (_array[0].type != JSONType.ENumber)
			{
				Report("Array being asked for bytes is not a number type.");
				return null;
			}
			
			byte[] toReturn; 
			if (amount > 0 && amount != _array.Count)
			{
				Report("Expecting " + amount + " elements, but have " + _array.Count);
				return null;
			}

			toReturn = new byte[_array.Count];
			for (int i = 0; i < _array.Count; i++)
			{
				toReturn[i] = (byte) _array[i].getInt();
			}

			return toReturn;
		}

		public string getOutput(JSONSettings settings = null)
		{
			// If the root has no type, there's no data, so an empty object is returned.
			if (type == JSONType.EUnset && settings == null)
				return "{ }";

			// If the settings aren't set in this hierachy/iteration, create a new one, rather than using the defaults.
			if (settings == null)
			{
				// name starts false, so the root is written without a name prefix.
				settings = new JSONSettings(true, true);
			}

			// Retain the current indent level.
			string result = Indent.Repeat(settings.indent);;

			// If the settings want the name of the node, then we're going to insert the name (and the following :)
			if (settings.name)
			{
				result += "\"" + name + "\": ";
			}

			// We're going to store the previous name setting, so we can restore it later on if need be.
			bool innerName = settings.name;
			
			// All nodes below ours will wish to include names.
			settings.name = true;
			switch (type)
			{
				// An unset child is written as null, which reads back as an unset child.
				case JSONType.EUnset:
					result += "null";
					break;
				// For strings, the only different we need to do is add surrounding quotes.
				case JSONType.EString:
					result += "\"" + _string + "\"";
					break;
				// Ease of Implementation: Use built-in formatting function
				case JSONType.ENumber:
					result += string.Format(Culture, "{0}", _number);
					break;
				// Ease of Implementation: Use built-in conditional operator
				case JSONType.EBool:
					result += _bool ? "true" : "false";
					break;
				// Arrays and objects are basically the same construct
				case JSONType.EObject:
				case JSONType.EArray:
				{
					bool Object = JSONType.EObject == type;
					// A non-empty array of scalars goes on one line, e.g. [1,2,3]. Indent 0 keeps
					// its elements from getting leading spaces.
					bool sameLine = settings.sameLineNonNestedArrays
					                && !Object
					                && !_array.IsNullOrEmpty() 
					                && _array[0].type != JSONType.EArray
					                && _array[0].type != JSONType.EObject;
						
					// Retain our previous indentation, so if we change it, we can restore it afterwards.
					int prevIndent = settings.indent;
					result += Object ? "{" : "[";
					if (sameLine)
						settings.indent = 0;
					else
					{
						if (settings.lineBreaks && !sameLine)
							result += "\n";
						settings.indent++;
					}

					// Objects always want their inner nodes to have names, arrays don't want their nodes to do names.
					settings.name = Object;
					
					// Go through and print each of our nodes out.
					for (int i = 0; i < _array.Count; i++)
					{
						result += _array[i].getOutput(settings);
						if (i < _array.Count - 1)
							result += ",";
						if (settings.lineBreaks && !sameLine)
							result += "\n";
					}

					// Then measure out our closing off, using our retained indentation amount.
					if (sameLine)
						settings.indent = prevIndent;
					else
					{
						settings.indent--;
						result += Indent.Repeat(settings.indent);
					}

					// Close off our array or object.
					result += Object ? "}" : "]";
					break;
				}
			}

			// Restore our previous setting; this shouldn't be needed, but I want to make sure no issues are caused.
			settings.name = innerName;

			// Return our result.
			return result;
		}

		/// <summary>
		/// Appends to the existing elements. The byte overload below clears them first.
		/// </summary>
		public void WriteJSONArray(float[] data)
		{
			for (int i = 0; i < data.Length; i++)
				this.create("").set(data[i]);
		}

		public void WriteJSONArray(byte[] data)
		{
			_array.Clear();
			for (int i = 0; i < data.Length; i++)
				this.create("").set((float)data[i]);
		}

		public void WriteJSONFloatList(List<float> data)
		{
			foreach (float f in data)
				this.create("").set(f);
		}

		/// <summary>
		/// With no search the whole text is parsed. With a search such as "Level:Items", parsing
		/// stops once that path is complete and returns the partial tree. Returns null on failure,
		/// or when a search never completes.
		/// </summary>
		public static JSONNode ReadJSONFromString(string wholeFile, string search = "")
		{
			Error = "";
			Search = search;
			return parseText(wholeFile);
		}

		/// <summary>
		/// Works line by line, and quote state resets on each line, so a quoted string must sit on
		/// one line. Inside an object, the first quoted token is the key and the next is the value.
		/// </summary>
		private bool parse(string input)
		{
			string[] allLines = input.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			List<JSONNode> node = new List<JSONNode>();
			string[] searchTerm = Search.Split(':');
			int searchDepth = 0;

			foreach (string line in allLines)
			{
				// Split the line up using ", then do another split using {}[]:, to get a list where necessary where every independent level (i.e. ignoring " or nothing) is separated.
				var sects = Regex.Split(line, "(\")");
				string name = "";
				bool nameMode = false;
				foreach (var section in sects)
				{
					var things = nameMode
						? new[] { section } // If in name mode, we don't need to bother splitting again, as we're writing down a string.
						: Regex.Split(section, "([ |:|[|]|{|}|]|,)"); // Splits each section up properly but maintains the splitters.
					foreach (var thing in things)
					{
						if (thing.Length == 0) continue;
						// Build the node tree
						//      \r  :  {  [  "  }  ]  <space>   ,   bool/num
						switch (thing[0])
						{
							case '{':
								// The first '{' is the parse root itself, so the file's outer
								// object maps onto this node.
								if (node.Count == 0)
									node.Add(this);
								else
								{
									node.Add(node[node.Count - 1].create(name).setObject());
									if (Search.Length > 0 && depthCheckGoingIntoNest(searchDepth + 1, new List<string>(searchTerm)))
										searchDepth++;
								}

								name = "";
								break;
							case '[':
								node.Add(node[node.Count - 1].create(name).setArray());
								if (Search.Length > 0 && depthCheckGoingIntoNest(searchDepth + 1, new List<string>(searchTerm)))
									searchDepth++;
								name = "";
								break;
							case ']':
								if (node.Count == 0 || node[node.Count - 1].type != JSONType.EArray)
									AddError("Premature ending to an array found - ].");
								else
								{
									if (Search.Length > 0 && depthCheckComingOutOfNest(searchDepth, new List<string>(searchTerm)) &&
									    node.Count > 0 && node[node.Count - 1].name == searchTerm[searchTerm.Length - 1])
										return true;
									node.Remove(node[node.Count - 1]);
								}

								break;
							case '}':
								if (node.Count == 0 || node[node.Count - 1].type != JSONType.EObject)
									AddError("Premature ending to an object found - }.");
								else
								{
									if (name.Length > 0 && node[node.Count - 1].getNode(name, true) == null)
										node[node.Count - 1].create(name).set("");
									name = "";
									if (Search.Length > 0 && depthCheckComingOutOfNest(searchDepth, new List<string>(searchTerm)) && node.Count > 0)
									{
										if (int.TryParse(searchTerm[searchTerm.Length - 1], out int index))
										{
											if (node.Count > 1 && node[node.Count - 2]._array.Count >= index)
												return true;
											if (node[node.Count - 1].name == searchTerm[searchTerm.Length - 1])
												return true;
										}
									}

									node.Remove(node[node.Count - 1]);
									// Closing the root ends the parse with success, and any text
									// after it is ignored.
									if (node.Count == 0)
									{
										// Successful, though there's a trailing } usually at the end of the JSON, so if it's the first one, don't try to end.
										return true;
									}
								}

								break;
							case ',':
								// Search check
								if (Search.Length > 0 && depthCheckComingOutOfNest(searchDepth, new List<string>(searchTerm)) &&
								    node.Count > 0 && node[node.Count - 1].name == searchTerm[searchTerm.Length - 1])
									return true;
								// Clean up empty maps
								if (name.Length > 0 && node[node.Count - 1].getNode(name, true) == null)
								{
									node[node.Count - 1].create(name).set("");
								}

								break;
							case '\r':
							case ' ':
							case ':':
								break;
							case '"':
								nameMode = !nameMode;
								break;
							default:
								if (nameMode)
								{
									// Inside arrays, quoted tokens are always values and never
									// names.
									if (name.Length == 0 && node[node.Count - 1].type != JSONType.EArray)
									{
										name = thing;
										if (Search.Length > 0 && depthCheckGoingIntoNest(searchDepth, new List<string>(searchTerm)) &&
										    searchDepth < searchTerm.Length && searchTerm[searchDepth] == name)
											searchDepth++;
									}
									else
									{
										var temp = node[node.Count - 1].create(name);
										// While searching, the value is only filled in when the
										// path matched so far resolves. Otherwise the child is
										// left unset.
										if (Search.Length == 0 || depthCheckGoingIntoNest(searchDepth, new List<string>(searchTerm)))
											temp.set(thing);
										if (Search.Length > 0 && depthCheckComingOutOfNest(searchDepth, new List<string>(searchTerm)) &&
										    searchTerm[searchTerm.Length - 1] == name)
											return true;
										name = "";
									}
								}
								else
								{
									// With a search, bare values are only taken once at least one
									// search segment has matched.
									if (Search.Length == 0 || (searchDepth > 0 && searchTerm.Length >= searchDepth))
									{
										var temp = node[node.Count - 1].create(name);
										if (temp != null)
										{
											// A token counts as a number when it starts with '-'
											// or a digit, and a malformed one throws
											// FormatException out of the parse. A bare word other
											// than true/false, such as null, leaves an unset
											// child.
											if (thing[0] == '-' || thing[0] >= '0' && thing[0] <= '9')
												temp.set(float.Parse(thing, Culture));
											else if (thing == "true" || thing == "false")
												temp.set(thing == "true");

											if (Search.Length > 0 && depthCheckComingOutOfNest(searchDepth, new List<string>(searchTerm)) &&
											    searchTerm[searchTerm.Length - 1] == name)
												return true;
											name = "";
										}
									}
								}

								break;
						}

						// Error checking
						if (Error.Length > 0)
						{
							if (node.Count == 0 || node[node.Count - 1] == null)
							{
								Report("** Something has gone wrong with the stack. Syntax error; Missing a { or [ somewhere? **");
								return false;
							}

							Report();
							break;
						}
					}
				}

				if (name.Length > 0 && node.Count > 0 && node[node.Count - 1]?.type == JSONType.EObject && node[node.Count - 1].getNode(name, true) == null)
					node[node.Count - 1].create(name).set("");
			}

			// Reaching the end without closing the root only counts as success when no search was
			// given.
			return Search.Length == 0;
		}

		private static JSONNode parseText(string wholeFile)
		{
			JSONNode parent = new JSONNode("");
			parent.setObject();
			if (parent.parse(wholeFile))
				return parent;
			else
				return null;
		}

		private void Report(string text = "")
		{
			AddError(text);
			MIVAREX.Utility.GDbg.DebugLogError("*** Loading error: " + Error);
			Error = "";
			
		}

		/// <summary>
		/// getOutput changes indent and name on this one instance as it recurses. indent counts
		/// four-space steps.
		/// </summary>
		public class JSONSettings
		{
			public int indent = 0;
			public bool name = false;
			public bool lineBreaks;
			public bool sameLineNonNestedArrays;

			public JSONSettings(bool _lineBreaks = true, bool _SLNNA = true)
			{
				lineBreaks = _lineBreaks;
				sameLineNonNestedArrays = _SLNNA;
			}
		}
	}

	internal static class StringExtensions
	{
		/// <summary>
		/// A count of 0 gives "", which is used for the root indent.
		/// </summary>
		public static string Repeat(this string str, int count)
		{
			return new StringBuilder().Insert(0,str, count).ToString();
		}
	}
}
