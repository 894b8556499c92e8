// Host side of the UIToolkit stand-in: lists what the toolkits show (the screen) and presses a visible button by its label.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class UIScreen
{
	private class Item
	{
		public UIObject element;
		public string kind;
		public string label;
		public Rect rect;
	}

	public static List<string> Describe()
	{
		var lines = new List<string>();
		if( UI.instance != null && !UI.instance.isCameraEnabled() )
		{
			lines.Add( "(ui hidden)" );
			return lines;
		}

		var sprites = new List<string>();
		var spriteCounts = new Dictionary<string, int>();
		foreach( var item in visibleItems() )
		{
			var r = item.rect;
			string at = fmt( r.x + r.width / 2 ) + "," + fmt( Screen.height - ( r.y + r.height / 2 ) );
			if( item.kind == "text" )
				lines.Add( "text '" + item.label + "' at " + at );
			else if( item.kind == "button" )
			{
				var b = (UITouchableSprite)item.element;
				string state = !b.hostTouchable ? " (inactive)" : !toolkitListens( b ) ? " (input off)" : string.Empty;
				lines.Add( "button '" + item.label + "' tap " + fmt( r.x + r.width / 2 ) + " " + fmt( Screen.height - ( r.y + r.height / 2 ) ) + state );
			}
			else if( item.kind == "progress" )
				lines.Add( "progress '" + item.label + "' at " + at );
			else
			{
				if( !spriteCounts.ContainsKey( item.label ) )
				{
					spriteCounts[item.label] = 0;
					sprites.Add( item.label );
				}
				spriteCounts[item.label]++;
			}
		}
		foreach( GUITexture g in Object.FindObjectsOfType( typeof( GUITexture ) ) )
		{
			var p = g.pixelInset;
			if( g.enabled && g.color.a > 0f && p.xMax > 0 && p.x < Screen.width && p.yMax > 0 && p.y < Screen.height )
				lines.Add( "image '" + g.name + "' at " + fmt( p.x + p.width / 2 ) + "," + fmt( p.y + p.height / 2 ) + " alpha " + g.color.a.ToString( "0.##", CultureInfo.InvariantCulture ) );
		}
		if( sprites.Count > 0 )
		{
			var parts = new List<string>();
			foreach( var s in sprites )
				parts.Add( spriteCounts[s] > 1 ? s + " x" + spriteCounts[s] : s );
			lines.Add( "sprites: " + string.Join( ", ", parts ) );
		}
		return lines;
	}

	public static bool Press( string label )
	{
		if( UI.instance != null && !UI.instance.isCameraEnabled() )
			return false;
		Item exact = null, partial = null;
		string wanted = label.Trim();
		foreach( var item in visibleItems() )
		{
			if( item.kind != "button" )
				continue;
			var b = (UITouchableSprite)item.element;
			if( !b.hostTouchable || !toolkitListens( b ) )
				continue;
			if( exact == null && string.Equals( item.label, wanted, System.StringComparison.OrdinalIgnoreCase ) )
				exact = item;
			else if( partial == null && item.label.IndexOf( wanted, System.StringComparison.OrdinalIgnoreCase ) >= 0 )
				partial = item;
		}
		var hit = exact ?? partial;
		if( hit == null )
			return false;
		var r = hit.rect;
		Host.Tap( r.x + r.width / 2, Screen.height - ( r.y + r.height / 2 ) );
		return true;
	}

	private static bool toolkitListens( UITouchableSprite b )
	{
		var kit = b._kit as UIToolkit;
		return kit != null && kit.enabled && kit.checkTouchInput;
	}

	// visible elements in reading order (top to bottom, then left to right)
	private static List<Item> visibleItems()
	{
		var items = new List<Item>();
		foreach( UIToolkit kit in Object.FindObjectsOfType( typeof( UIToolkit ) ) )
		{
			if( kit == null || !kit.gameObject.activeInHierarchy )
				continue;
			float kitAlpha = kit.material != null ? kit.material.color.a : 1f;
			foreach( var e in kit._elements )
			{
				string kind = e.hostKind;
				if( kind == null || !e.hostAlive || e.hidden || e.color.a * kitAlpha <= 0.01f )
					continue;
				string label = e.hostLabel ?? string.Empty;
				if( kind == "text" && label.Trim().Length == 0 )
					continue;
				var r = e.hostRect;
				if( r.x > Screen.width || r.y > Screen.height || r.x + r.width < 0 || r.y + r.height < 0 )
					continue;
				items.Add( new Item { element = e, kind = kind, label = oneLine( label ), rect = r } );
			}
		}
		items.Sort( ( a, b ) =>
		{
			int c = ((int)System.Math.Round( a.rect.y + a.rect.height / 2 )).CompareTo( (int)System.Math.Round( b.rect.y + b.rect.height / 2 ) );
			return c != 0 ? c : ( a.rect.x + a.rect.width / 2 ).CompareTo( b.rect.x + b.rect.width / 2 );
		} );
		return items;
	}

	private static string oneLine( string s )
	{
		s = s.Replace( "\r", string.Empty ).Replace( "\n", " / " );
		return s.Length > 100 ? s.Substring( 0, 97 ) + "..." : s;
	}

	private static string fmt( float v )
	{
		return ((int)System.Math.Round( v )).ToString( CultureInfo.InvariantCulture );
	}
}
