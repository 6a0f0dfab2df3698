/*
 * Base for table-backed config assets: resetData refills the rows from string tables, and the base
 * OnEnable builds the lookup only after resetData has completed on this instance.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AbstractConfig : ScriptableObject, IConfig {

    public void resetData(List<List<string>> data) {
        isCreate = true;
        this.reset(data);
        isCreate = false;
    }

    public abstract void reset(List<List<string>> data);

    protected abstract void generalList();

    protected abstract void initDict();

    public virtual void OnEnable() {
        if (isCreate) {
            return;
        }
        this.initDict();
    }

    private bool isCreate = true;
}
