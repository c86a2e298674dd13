/*
 * Process-wide table of authentication algorithms keyed by name, with every access guarded by a
 * lock on the Registry type; the static constructor seeds it with Windows and Digest.
 */
using System.Collections.Generic;

namespace FenbeFen_FDM_Service.Connection.AuthenticationAlgorithms {
  internal static class Registry {

    public static void Add(IAlgorithm algorithm) {
      lock(typeof(Registry)) {
        // Dictionary.Add throws ArgumentException if an algorithm with the same name is already
        // registered.
        _Algorithms.Add(algorithm.Name, algorithm);
      }
    }

    public static IAlgorithm Get(string name) {
      try {
        lock(typeof(Registry)) {
          return _Algorithms[name];
        }
      }
      catch(KeyNotFoundException) {
        throw new System.ArgumentException("name");
      }
    }

    /// <summary>
    /// Returns null instead of throwing when no algorithm has this name.
    /// </summary>
    public static IAlgorithm TryGet(string name) {
      lock(typeof(Registry)) {
        IAlgorithm result;
        _Algorithms.TryGetValue(name, out result);
        return result;
      }
    }

    public static string[] Names {
      get {
        lock(typeof(Registry)) {
          return new List<string>(_Algorithms.Keys).ToArray();
        }
      }
    }

    static Registry() {
      _Algorithms = new Dictionary<string, IAlgorithm>();
      Add(new Windows());
      Add(new Digest());
    }

    static private readonly Dictionary<string, IAlgorithm> _Algorithms;
  }
}
