using System;

//---------------------------------------------------------------------------------
// List
//
// A doubly linked list whose nodes are the elements themselves. One enumeration
// cursor: ResetEnumeration, then NextEnumeration until false, reading
// GetCurrentEnumeration.
//
//---------------------------------------------------------------------------------

public class List
{
	public delegate void EnumCallback(Element elem);
	
	public class Element
	{
		internal Element next;
		internal Element prev;
		internal List owner;
	}
	
	public class KeyElement : Element
	{
		public string Name;
		
		public KeyElement(string key)
		{
			Name = key;
		}
	}
	
	Element head;
	Element tail;
	int count = 0;
	Element current;
	bool enumerating = false;
	
	public int Count
	{
		get { return count; }
	}
	
	//----------------------------------------------------------------------------
	
	public void InsertHead(Element e)
	{
		InsertBefore(head, e);
	}
	
	public void InsertTail(Element e)
	{
		Link(e, tail, null);
	}
	
	// Inserts e in front of before; a null before puts it at the tail.
	public void InsertBefore(Element before, Element e)
	{
		if (before == null)
			Link(e, tail, null);
		else
			Link(e, before.prev, before);
	}
	
	void Link(Element e, Element prev, Element next)
	{
		if (e.owner != null)
			e.owner.Remove(e);
		e.owner = this;
		e.prev = prev;
		e.next = next;
		if (prev != null) prev.next = e; else head = e;
		if (next != null) next.prev = e; else tail = e;
		count++;
	}
	
	public void Remove(Element e)
	{
		if (e.owner != this)
			return;
		if (current == e)
			current = e.prev;
		if (e.prev != null) e.prev.next = e.next; else head = e.next;
		if (e.next != null) e.next.prev = e.prev; else tail = e.prev;
		e.owner = null;
		e.prev = e.next = null;
		count--;
	}
	
	public Element FindElement(string key)
	{
		for (Element e = head; e != null; e = e.next)
		{
			KeyElement k = e as KeyElement;
			if (k != null && k.Name == key)
				return e;
		}
		return null;
	}
	
	//----------------------------------------------------------------------------
	
	// True when there is anything to enumerate.
	public bool ResetEnumeration()
	{
		current = null;
		enumerating = true;
		return count > 0;
	}
	
	public bool NextEnumeration()
	{
		if (!enumerating)
			return false;
		current = (current == null) ? head : current.next;
		enumerating = current != null;
		return enumerating;
	}
	
	public Element GetCurrentEnumeration()
	{
		return current;
	}
	
	public void EnumerateWithCallback(EnumCallback cb)
	{
		for (Element e = head; e != null; )
		{
			Element next = e.next;
			cb(e);
			e = next;
		}
	}
	
	// An array of the elements' own common type, so that it can be cast to it.
	public Element[] GetElementArray()
	{
		Type type = (head != null) ? head.GetType() : typeof(Element);
		for (Element e = head; e != null; e = e.next)
			while (!type.IsInstanceOfType(e))
				type = type.BaseType;
		Element[] array = (Element[])Array.CreateInstance(type, count);
		int i = 0;
		for (Element e = head; e != null; e = e.next)
			array[i++] = e;
		return array;
	}
}
