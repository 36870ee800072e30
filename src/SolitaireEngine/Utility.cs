using System;
using System.Reflection;

namespace SolitaireEngine {
  /// <summary>
  /// Various utility functions like Lerp for instance
  /// </summary>
  public class Utility {
    /// <summary>
    /// lerp a float  - used for animations
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="percent"></param>
    /// <returns></returns>
    public static float Lerp(float from, float to, float percent) {
      float d = to - from;
      return from + (d * percent);
    }

    /// <summary>
    /// lerp an int  - used for animations
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="percent"></param>
    /// <returns></returns>
    public static int Lerp(int from, int to, float percent) {
      float d = (float)(to - from);
      // The result is truncated toward zero: from 0 to 3 at 0.5 gives 1.
      return (int)(from + (d * percent));
    }

    /// <summary>
    /// When resetting a solitaire game, some rules need to overwrite
    /// the default
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="rules"></param>
    public static void ReflectObject(object obj, string rules) {
      if (rules == null)
        return;

      FieldInfo[] allFields = obj.GetType().GetFields();    
      foreach(var field in allFields) {
          string name = field.Name.ToLower();
          object v = field.GetValue(obj);
          // A field is named by a word of its own, "name" or "name:value"; a name inside a
          // longer word does not count.
          string word = Array.Find(rules.Split(' ', '\t'), w => w.Split(':')[0] == name);
          if (word != null) {
              // A named bool is always set to true; rules cannot switch one off.
              if (v is bool) {
                  field.SetValue(obj, true);
              }
              else if (v is int) {
                  int nr;
                  // Int values are read as "name:value"; a name without a value that parses keeps
                  // the default.
                  string[] kv = word.Split(':');
                  if (kv.Length > 1 && int.TryParse(kv[1], out nr))
                    field.SetValue(obj, nr);
              }
          }
      }
    }

    /// <summary>
    /// debug 
    /// </summary>
    /// <param name="obj"></param>
    public static void PrintObject(object obj) {
      string str = "";
      FieldInfo[] allFields = obj.GetType().GetFields();
      foreach(var field in allFields) {
        string name = field.Name.ToLower();
        object v = field.GetValue(obj);

        // Only true flags and ints other than -1 are listed; the text is built but not output.
        if (v is bool && (bool)v == true) {
          str += name;
          str += "\n";
        }

        if (v is int && (int)v != -1) {
          str += name;
          str += "=" + v;
          str += "\n";
        }
      }
    }
  }
};
