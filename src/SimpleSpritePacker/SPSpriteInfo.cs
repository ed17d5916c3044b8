/*
 * Describes one packed sprite by its source asset and resulting sprite, and gives a display name,
 * a pixel size for comparisons, and ordering by name.
 */
using System;
using UnityEngine;

namespace SimpleSpritePacker
{
	[Serializable]
	public class SPSpriteInfo : IComparable<SPSpriteInfo>
	{
		public UnityEngine.Object   source;
		public Sprite				targetSprite;

		
		public string				name
		{
			get 
			{
				if(targetSprite!=null)
					return targetSprite.name;
				else if(source!=null)
					return source.name;
				
				return string.Empty;
			}
		}

		public Vector2				sizeForComparison
		{
			get 
			{
				// Source takes priority: a non-null source that is neither Texture2D nor Sprite
				// yields zero without consulting targetSprite.
				if(source!=null)
				{
					if(source is Texture2D)
						return new Vector2(((Texture2D)source).width, ((Texture2D)source).height);
					else if(source is Sprite)
						return ((Sprite)source).rect.size;
				}
				else if(targetSprite!=null)
				{
					return targetSprite.rect.size;
				}
				
				return Vector2.zero;
			}
		}
		
		
		public int CompareTo(SPSpriteInfo other)
		{
			return this.name.CompareTo(other.name);
		}
		
	}

}
