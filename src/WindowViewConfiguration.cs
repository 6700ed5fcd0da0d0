/*
 * Bundles a WindowContext with a list of untyped parameters for a view. The one-argument
 * constructor sets Context to WindowContext.None, and both constructors store the given list
 * reference as is.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ElmeNex.Core.Utils;
/// <summary>
///  @description: Configuration for a View 
/// </summary>
public class WindowViewConfiguration
{
	public WindowContext Context;
	public List<System.Object> parameters;	

	public WindowViewConfiguration(List<System.Object> parameters)
	{
        Context = WindowContext.None;
		this.parameters = parameters;
	}	

    public WindowViewConfiguration(WindowContext context, List<System.Object> parameters)
    {
        this.Context = context;
        this.parameters = parameters;
    }
}
