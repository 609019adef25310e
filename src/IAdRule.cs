/*
 * Declares a one-method rule contract acting on string-keyed ad providers.
 */
using System.Collections.Generic;

using UnityEngine;

public interface IAdRule {
	void Execute (Dictionary<string, IAdsProvider> allProviders);
}
