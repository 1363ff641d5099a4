/*
 * Reads values off a GameObject into string-keyed maps, either the named fields or all of them,
 * fetches one object by tag, and checks that named fields exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnimationData
{
   public interface IComponentFieldReader
   {
      object GetByTag(String tag);

      Dictionary<String, object> ReadFields(GameObject gameObject, String tag, List<String> listFieldName, Renderer renderer);

      Dictionary<String, object> ReadAll(GameObject gameObject);

      Boolean HasFields(GameObject gameObject, List<String> listFieldName);
   }
}
