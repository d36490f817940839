/*
 * Logs each unknown or unparsable enum string only once per enum type, so a value that keeps
 * arriving in the data does not flood the log. Unknown values and parsing errors are tracked in
 * separate tables, so one string can be logged once under each kind.
 */
using System;
using System.Collections.Generic;
using log4net;
using Dordalor.Client.Collections;

namespace Dordalor.Client.Serializers
{
  public class OneTimeEnumSerializationErrorLogger
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(OneTimeEnumSerializationErrorLogger));

    private readonly AutoDictionary_New<Type, HashSet<string>> loggedUnknownEnumStrings =
      new AutoDictionary_New<Type, HashSet<string>>();

    private readonly AutoDictionary_New<System.Type, HashSet<string>> parsingEnumErrors =
      new AutoDictionary_New<Type, HashSet<string>>();

    public void LogUnknownEnumValue<TEnum>(String value)
      where TEnum : struct
    {
      // The lock serializes callers, so two threads can't both see the string as new and log it
      // twice.
      lock (loggedUnknownEnumStrings)
      {
        HashSet<string> loggedStrings = loggedUnknownEnumStrings[typeof(TEnum)];
        if (!loggedStrings.Contains(value))
        {
          log.ErrorFormat("Unknown value for enum {0}. Value: {1}", typeof(TEnum), value);
          loggedStrings.Add(value);
        }
      }
    }

    public void LogParsingError<TEnum>(string value)
    {
      lock (parsingEnumErrors)
      {
        // Keyed by the enum type, so the same string is logged again when it fails for a different
        // enum.
        HashSet<string> loggedStrings = parsingEnumErrors[typeof(TEnum)];
        if (!loggedStrings.Contains(value))
        {
          log.ErrorFormat("Couldn't parse enums value for enum {0}. Value: {1}", typeof(TEnum), value);
          loggedStrings.Add(value);
        }
      }
    }
  }
}
