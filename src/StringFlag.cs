using System.Collections.Generic;

/// <summary>
/// A set of named flags, each held at most once.
/// </summary>
public class StringFlag {
	HashSet<string> flags = new HashSet<string>();

	public void AddFlag(string flag) {
		flags.Add(flag);
	}

	public void RemoveFlag(string flag) {
		flags.Remove(flag);
	}

	public bool IsEmpty() {
		return flags.Count == 0;
	}
}
