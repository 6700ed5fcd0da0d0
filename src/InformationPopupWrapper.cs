/*
 * Wraps a list of information popup models in one object.
 */
using System.Collections.Generic;

public class InformationPopupWrapper
{
	public List<InformationPopupModel> popupConfig;
}
