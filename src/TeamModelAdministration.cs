/*
 * Serializable team records with an Id and a Shortname, plus a wrapper that holds their list under
 * adminTeams.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TeamModelAdministration
{
    public string Id;
    public string Shortname;
}

[Serializable]
public class TeamModelParser
{
    public List<TeamModelAdministration> adminTeams;
}
