/*
 * Stores 2D sprites in a reusable slot array and, on each update(), first advances every sprite's
 * tweens through one TweenTracks and then walks the parent tree from every root sprite. That walk
 * gives each child its world position, turn, scale and colour. An id is a slot index: removeSprite
 * clears a slot together with its children and tweens, and addSprite hands out the lowest free
 * slot, growing the array when none is left. FEntityEngine writes globalPos and the inherited
 * angle and scale on the sprites it anchors, and update() then places their children from those
 * values.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the 2D sprites by id: where each one sits, its size, turn, colour and frame, which is what
/// a mesh would be built from; nothing is drawn. Tweens advance on unscaled time in update().
/// A root sprite's position is kept in both localPos and globalPos; an entity that anchors it reads
/// localPos as its offset. A child's localPos is relative to its parent.
/// </summary>
public class SpriteEngine
{
	/// <summary>
	/// A slot whose alive flag is false is free and may be handed out again under the same id.
	/// </summary>
	public Sprite[] m_sprites;
	public Material m_material;
	
	private TweenTracks tracks = new TweenTracks();
	
	public SpriteEngine(string _materialPath, int _capacity)
	{
		m_material = (Material)Resources.Load(_materialPath, typeof(Material));
		m_sprites = new Sprite[_capacity];
	}
	
	public int addSprite(Vector3 _position, T2DSpriteFrame _frame)
	{
		int id = 0;
		while(id < m_sprites.Length && m_sprites[id].alive) id++;
		// Doubling keeps every existing id valid. A Sprite[] read from m_sprites before the resize
		// no longer sees later changes. Example: 4 live slots grow to 8, and the new sprite gets
		// id 4.
		if(id == m_sprites.Length) System.Array.Resize(ref m_sprites, m_sprites.Length * 2);
		
		Sprite sprite = new Sprite();
		sprite.alive = true;
		sprite.frame = _frame;
		sprite.width = _frame.width;
		sprite.height = _frame.height;
		sprite.localPos = _position;
		sprite.globalPos = _position;
		sprite.scale = 1f;
		sprite.inheritedScale = 1f;
		sprite.childScale = 1f;
		sprite.rotation = Quaternion.identity;
		sprite.color = Color.white;
		// -1 marks a root; only roots start the layout walk in update().
		sprite.parent = -1;
		m_sprites[id] = sprite;
		return id;
	}
	
	/// <summary>
	/// Any id that is out of range or already free is ignored, so removing twice does nothing.
	/// </summary>
	public void removeSprite(int _id)
	{
		if(!isAlive(_id)) return;
		
		// Tracks are freed first; then the children are removed depth first, each unlinking itself
		// from this sprite, until childAmount is 0.
		removeTweens(_id);
		while(m_sprites[_id].childAmount > 0) removeSprite(m_sprites[_id].children[0]);
		
		int parent = m_sprites[_id].parent;
		if(parent != -1)
		{
			int[] siblings = m_sprites[parent].children;
			int count = m_sprites[parent].childAmount;
			// The search covers only the used part of the children array, since slots past
			// childAmount hold stale ids.
			int index = System.Array.IndexOf(siblings, _id, 0, count);
			// The last child fills the gap, so sibling order changes. Example: children [3, 7, 9]
			// without 3 become [9, 7].
			siblings[index] = siblings[count - 1];
			m_sprites[parent].childAmount = count - 1;
		}
		// A default Sprite has alive false, which frees the slot.
		m_sprites[_id] = new Sprite();
	}
	
	/// <summary>
	/// Hangs a sprite under another; it then takes the parent's colour and alpha, and the
	/// parent's child scale and child turn.
	/// </summary>
	internal void setParent(int _child, int _parent)
	{
		if(m_sprites[_parent].children == null) m_sprites[_parent].children = new int[8];
		if(m_sprites[_parent].childAmount == m_sprites[_parent].children.Length)
			System.Array.Resize(ref m_sprites[_parent].children, m_sprites[_parent].childAmount * 2);
		
		m_sprites[_parent].children[m_sprites[_parent].childAmount++] = _child;
		m_sprites[_child].parent = _parent;
		// updateChildren copies the parent's colour and alpha over the child's own on every
		// update, so a colour set on such a child does not last.
		m_sprites[_child].p_inheritParentColor = true;
		m_sprites[_child].p_inheritParentAlpha = true;
	}
	
	/// <summary>
	/// With _removeSpriteAfterTween the sprite and its children are removed once this tween ends.
	/// A tween changes nothing while it waits out its delay.
	/// </summary>
	public void addTweenToSprite(int _id, TweenProperty _property, TweenStyle _style, Vector3 _from, Vector3 _to,
		float _duration, float _delay, bool _removeSpriteAfterTween = false)
	{
		if(!isAlive(_id)) return;
		
		if(m_sprites[_id].tweens == null) m_sprites[_id].tweens = new SpriteTween[4];
		if(m_sprites[_id].tweenAmount == m_sprites[_id].tweens.Length)
			System.Array.Resize(ref m_sprites[_id].tweens, m_sprites[_id].tweenAmount * 2);
		
		SpriteTween tween = new SpriteTween();
		// The sprite keeps only the track id; the timing lives in tracks.
		tween.tweenId = tracks.add(_style, _from, _to, _duration, _delay);
		tween.property = _property;
		tween.removeSpriteAfterTween = _removeSpriteAfterTween;
		m_sprites[_id].tweens[m_sprites[_id].tweenAmount++] = tween;
	}
	
	public void removeTweens(int _id)
	{
		if(!isAlive(_id)) return;
		
		for(int i = 0; i < m_sprites[_id].tweenAmount; i++)
		{
			tracks.remove(m_sprites[_id].tweens[i].tweenId);
		}
		m_sprites[_id].tweenAmount = 0;
	}
	
	/// <summary>
	/// Turns the sprite further by _rotation.z degrees.
	/// </summary>
	public void rotateSprite(int _id, Vector3 _rotation)
	{
		if(!isAlive(_id)) return;
		// Only the angle is stored here; rotation is rebuilt from it on the next update().
		m_sprites[_id].angle += _rotation.z;
	}
	
	/// <summary>
	/// With _keepAlpha only the red, green and blue change, so a running fade goes on.
	/// </summary>
	public void setSpriteColor(int _id, Color _color, bool _keepAlpha = false)
	{
		if(!isAlive(_id)) return;
		if(_keepAlpha) _color.a = m_sprites[_id].color.a;
		m_sprites[_id].color = _color;
	}
	
	public void setSpriteDimensions(int _id, float _width, float _height)
	{
		if(!isAlive(_id)) return;
		m_sprites[_id].width = _width;
		m_sprites[_id].height = _height;
	}
	
	/// <summary>
	/// Changes the picture only; a size set by setSpriteDimensions stays.
	/// </summary>
	public void setSpriteFrame(int _id, T2DSpriteFrame _frame)
	{
		if(!isAlive(_id)) return;
		m_sprites[_id].frame = _frame;
	}
	
	public void setSpriteOrder(int _id, int _order, bool _additive)
	{
		if(!isAlive(_id)) return;
		// With _additive the order is added to the current sort value instead of replacing it.
		m_sprites[_id].sortValue = _additive ? m_sprites[_id].sortValue + _order : _order;
	}
	
	public void setSpritePosition(int _id, Vector3 _position, bool _additive)
	{
		if(!isAlive(_id)) return;
		// For a child this offset is relative to its parent, as localPos is.
		if(_additive) _position += m_sprites[_id].localPos;
		placeSprite(_id, _position);
	}
	
	public void update()
	{
		float deltaTime = ConstantTime.deltaTime;
		
		for(int id = 0; id < m_sprites.Length; id++)
		{
			// The index advances only when a tween stays. A finished one is removed and the next
			// one slides into i. The alive check ends the loop once removeSprite has cleared the
			// sprite.
			for(int i = 0; m_sprites[id].alive && i < m_sprites[id].tweenAmount; )
			{
				SpriteTween tween = m_sprites[id].tweens[i];
				Vector3 value;
				
				TweenTracks.State state = tracks.advance(tween.tweenId, deltaTime, out value);
				// While waiting the value is left alone, so a delayed tween does not jump the
				// sprite to its start value early.
				if(state != TweenTracks.State.Waiting) applyTween(id, tween.property, value);
				if(state != TweenTracks.State.Finished)
				{
					i++;
					continue;
				}
				
				tracks.remove(tween.tweenId);
				m_sprites[id].tweenAmount--;
				// Closes the gap. Example: three tweens, the first finishes, tweenAmount becomes
				// 2, and entries 1 and 2 move to 0 and 1.
				System.Array.Copy(m_sprites[id].tweens, i + 1, m_sprites[id].tweens, i, m_sprites[id].tweenAmount - i);
				// Removing the sprite frees its remaining tracks and sets tweenAmount to 0, and
				// the loop stops there.
				if(tween.removeSpriteAfterTween) removeSprite(id);
			}
		}
		
		// This runs after all tweens of the frame, so the layout uses this frame's values.
		// Children are reached only through updateChildren from their root.
		for(int id = 0; id < m_sprites.Length; id++)
		{
			if(m_sprites[id].alive && m_sprites[id].parent == -1)
			{
				// inheritedAngle of a root comes from the entity that anchors it; otherwise it
				// stays 0.
				m_sprites[id].rotation = Quaternion.Euler(0, 0, m_sprites[id].angle + m_sprites[id].inheritedAngle);
				updateChildren(id);
			}
		}
	}
	
	private void applyTween(int _id, TweenProperty _property, Vector3 _value)
	{
		switch(_property)
		{
			case TweenProperty.position:
				placeSprite(_id, _value);
				break;
			
			case TweenProperty.scale:
				// Scale tweens read only the x component of the tweened vector.
				m_sprites[_id].scale = _value.x;
				break;
			
			case TweenProperty.alpha:
				// On a child that takes its parent's alpha, this value is overwritten in the same
				// update().
				m_sprites[_id].color.a = _value.x;
				break;
			
			case TweenProperty.child_and_local_scale:
				// Also sets childScale, so the children shrink or grow and move closer or further
				// with this sprite.
				m_sprites[_id].scale = _value.x;
				m_sprites[_id].childScale = _value.x;
				break;
		}
	}
	
	private void placeSprite(int _id, Vector3 _position)
	{
		m_sprites[_id].localPos = _position;
		// A child's globalPos is left to updateChildren, which derives it from the parent.
		if(m_sprites[_id].parent == -1) m_sprites[_id].globalPos = _position;
	}
	
	private void updateChildren(int _id)
	{
		Sprite parent = m_sprites[_id];
		
		for(int i = 0; i < parent.childAmount; i++)
		{
			int child = parent.children[i];
			
			// Scales multiply down the tree. Example: parent childScale 2 and inheritedScale 0.5
			// give the child 1.
			m_sprites[child].inheritedScale = parent.childScale * parent.inheritedScale;
			m_sprites[child].inheritedAngle = parent.childAngle + parent.inheritedAngle;
			m_sprites[child].rotation = Quaternion.Euler(0, 0, m_sprites[child].angle + m_sprites[child].inheritedAngle);
			// The child's own scale does not move it; only the inherited scale and turn do.
			// Example: parent at (100, 0), localPos (10, 0), inheritedScale 2 and a 90 degree turn
			// give (100, 20).
			m_sprites[child].globalPos = parent.globalPos
				+ Quaternion.Euler(0, 0, m_sprites[child].inheritedAngle) * (m_sprites[child].localPos * m_sprites[child].inheritedScale);
			
			if(m_sprites[child].p_inheritParentColor)
			{
				m_sprites[child].color.r = parent.color.r;
				m_sprites[child].color.g = parent.color.g;
				m_sprites[child].color.b = parent.color.b;
			}
			if(m_sprites[child].p_inheritParentAlpha) m_sprites[child].color.a = parent.color.a;
			
			// Depth first, so each parent is placed before its children read it.
			updateChildren(child);
		}
	}
	
	private bool isAlive(int _id)
	{
		return _id >= 0 && _id < m_sprites.Length && m_sprites[_id].alive;
	}
	
	/// <summary>
	/// Timing of the running tweens of one engine; sprites and entities hold only a track's id.
	/// </summary>
	internal class TweenTracks
	{
		internal enum State { Waiting, Running, Finished }
		
		private struct Track
		{
			public TweenStyle style;
			public Vector3 from;
			public Vector3 to;
			public float duration;
			public float delay;
			public float time;
		}
		
		private List<Track> list = new List<Track>();
		/// <summary>
		/// Freed ids are reused last in, first out. The Track left in the list stays until add
		/// overwrites it.
		/// </summary>
		private Stack<int> free = new Stack<int>();
		
		public int add(TweenStyle _style, Vector3 _from, Vector3 _to, float _duration, float _delay)
		{
			Track track = new Track();
			track.style = _style;
			track.from = _from;
			track.to = _to;
			track.duration = _duration;
			track.delay = _delay;
			
			if(free.Count == 0)
			{
				list.Add(track);
				return list.Count - 1;
			}
			// The reused slot is overwritten with a fresh track whose time starts at 0.
			int id = free.Pop();
			list[id] = track;
			return id;
		}
		
		public void remove(int _id)
		{
			free.Push(_id);
		}
		
		public State advance(int _id, float _deltaTime, out Vector3 _value)
		{
			// Track is a struct, so the copy is written back to keep the advanced time.
			Track track = list[_id];
			track.time += _deltaTime;
			list[_id] = track;
			
			_value = track.from;
			if(track.time < track.delay) return State.Waiting;
			
			// Example: delay 0.2, duration 0.5 and time 0.45 give t = 0.5. A duration of 0
			// finishes on the first advance after the delay.
			float t = track.duration > 0 ? Mathf.Clamp01((track.time - track.delay) / track.duration) : 1f;
			_value = track.from + (track.to - track.from) * ease(track.style, t);
			// Each curve gives exactly 1 at t = 1, so a finished tween ends on _to.
			return t >= 1f ? State.Finished : State.Running;
		}
		
		/// <summary>
		/// Progress along the curve for t in 0..1; every curve gives 0 at 0 and 1 at 1.
		/// </summary>
		public static float ease(TweenStyle _style, float t)
		{
			const float back = 1.70158f;
			
			switch(_style)
			{
				case TweenStyle.in_quad:
					return t * t;
				case TweenStyle.out_quad:
					return t * (2f - t);
				case TweenStyle.in_out_quad:
					// Both halves meet at 0.5 when t is 0.5.
					return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				case TweenStyle.in_out_cubic:
					return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
				case TweenStyle.out_bounce:
					return outBounce(t);
				case TweenStyle.ease_in_back:
					return t * t * ((back + 1f) * t - back);
				case TweenStyle.ease_out_back:
					t -= 1f;
					return t * t * ((back + 1f) * t + back) + 1f;
				case TweenStyle.ease_in_out_back:
					// Squeezes the in-back curve into the first half and the out-back curve into
					// the second, each scaled to half the height.
					return t < 0.5f ? ease(TweenStyle.ease_in_back, 2f * t) * 0.5f : 0.5f + ease(TweenStyle.ease_out_back, 2f * t - 1f) * 0.5f;
				case TweenStyle.out_elastic:
					// The ends are returned as they are, so the curve starts at exactly 0 and ends
					// at exactly 1.
					if(t <= 0f || t >= 1f) return t;
					return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
				default:
					// Any style without a case here moves linearly.
					return t;
			}
		}
		
		/// <summary>
		/// Four parabolas, each touching down higher than the last. The final one ends at exactly
		/// 1: t - 2.625/2.75 is 0.125/2.75, and 7.5625 times its square is 0.015625, which adds to
		/// 0.984375.
		/// </summary>
		private static float outBounce(float t)
		{
			if(t < 1f / 2.75f) return 7.5625f * t * t;
			if(t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if(t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
