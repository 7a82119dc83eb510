/*
 * Gives subclasses cached accessors for their GameObject, their Transform and common components.
 * Each getter looks its item up on first use and stores it. If a component is absent, the field
 * stays null and every access repeats the lookup.
 */
using UnityEngine;

public class BaseClass : MonoBehaviour
{
	GameObject _gc;
	public GameObject gc
	{
		get
		{
			if (_gc == null) _gc = gameObject;
			return _gc;
		}
	}
	
	Transform _tc;
	public Transform tc
	{
		get
		{
			if (_tc == null) _tc = transform;
			return _tc;
		}
	}
	
	SpriteRenderer _sc;
	public SpriteRenderer sc
	{
		get
		{
			if (_sc == null) _sc = GetComponent<SpriteRenderer>();
			return _sc;
		}
	}
	
	TextMesh _txt;
	public TextMesh txt
	{
		get
		{
			if (_txt == null) _txt = GetComponent<TextMesh>();
			return _txt;
		}
	}
	
	Renderer _rc;
	public Renderer rc
	{
		get
		{
			// renderer, camera, collider2D and rigidbody2D are the older Component shortcut
			// properties, used here in place of GetComponent.
			if (_rc == null) _rc = renderer;
			return _rc;
		}
	}
	
	Camera _cm;
	public Camera cm
	{
		get
		{
			if (_cm == null) _cm = camera;
			return _cm;
		}
	}
	
	Collider2D _cc2d;
	public Collider2D cc2d
	{
		get
		{
			if (_cc2d == null) _cc2d = collider2D;
			return _cc2d;
		}
	}
	
	BoxCollider2D _bcc2d;
	public BoxCollider2D bcc2d
	{
		get
		{
			if (_bcc2d == null) _bcc2d = GetComponent<BoxCollider2D>();
			return _bcc2d;
		}
	}
	
	Rigidbody2D _rb2d;
	public Rigidbody2D rb2d
	{
		get
		{
			if (_rb2d == null) _rb2d = rigidbody2D;
			return _rb2d;
		}
	}
	
	Animator _anim;
	public Animator anim
	{
		get
		{
			if (_anim == null) _anim = GetComponent<Animator>();
			return _anim;
		}
	}
}
