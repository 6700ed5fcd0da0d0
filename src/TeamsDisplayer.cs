using UnityEngine;

using ElmeNex.Core.Utils;

public class TeamsDisplayer : EmblemFather 
{
    bool areEmblemsCreated;

    public TeamsDisplayer()
    {
    }

    void Awake () 
	{
        this.areEmblemsCreated = false;
    }

    void Start () 
	{
	}

	void OnEnable()
	{
		if (EmblemFather.createEmblems) {
			this.TeamsEmblemLoader ();
			EmblemFather.createEmblems = false;
		}
	}

    void OnDestroy()
    {
        this.CancelInvoke("TeamsEmblemUnloaderDelayer");
    }

    public void TeamsEmblemLoader()
    {
        if (this.areEmblemsCreated)
        {
            return;
        }

        GameObject emblems = Instantiate(Resources.Load<GameObject>("Prefabs/EditorEmblems"));
        emblems.transform.parent = this.transform.GetChild(0);
        emblems.transform.localScale = Vector3.one;
        emblems.transform.localPosition = emblems.transform.position;

        this.areEmblemsCreated = true;
        Resources.UnloadUnusedAssets();
    }

    public void TeamsEmblemUnloader()
    {
        this.Invoke("TeamsEmblemUnloaderDelayer", 0.2f);
    }
}
