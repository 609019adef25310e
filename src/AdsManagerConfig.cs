/*
 * Keeps lists of ad rules and ads providers; ProcessConfig casts a Hashtable config's "rules" and
 * "providers" entries to ArrayLists, which throws if either holds another type.
 */
using System.Collections;
using System.Collections.Generic;
using PaperPlaneTools;
using UnityEngine;

public class AdsManagerConfig
{
    private List<IAdRule> adRules = new List<IAdRule>();
    private List<IAdsProvider> providers = new List<IAdsProvider>();
    
    public void LoadConfig(bool checkRemote = false)
    {
    }

    private void ProcessConfig(Hashtable config)
    {
        var rulesList = (ArrayList)config["rules"];
        var providersList = (ArrayList)config["providers"];
        
    }
}
