//---------------------------------------------------------------------------------
// Heap
//
// A pool of items made up front by CreateItem: Alloc takes a free one into the
// used list, Free gives it back.
//
//---------------------------------------------------------------------------------

public class Heap
{
	public class HeapElement : List.Element
	{
		public object data;
	}
	
	List freeList = new List();
	List usedList = new List();
	
	public List UsedList
	{
		get { return usedList; }
	}
	
	public virtual object CreateItem()
	{
		return null;
	}
	
	public void InitializeHeap(int size)
	{
		for (int i = 0; i < size; ++i)
		{
			HeapElement element = new HeapElement();
			element.data = CreateItem();
			freeList.InsertTail(element);
		}
	}
	
	// Null when the pool is used up.
	public object Alloc()
	{
		if (!freeList.ResetEnumeration() || !freeList.NextEnumeration())
			return null;
		HeapElement element = freeList.GetCurrentEnumeration() as HeapElement;
		usedList.InsertTail(element);
		return element.data;
	}
	
	public void Free(object item)
	{
		HeapElement element = FindUsed(item);
		if (element != null)
			freeList.InsertTail(element);
	}
	
	HeapElement FindUsed(object item)
	{
		foreach (List.Element e in usedList.GetElementArray())
		{
			HeapElement element = e as HeapElement;
			if (element != null && element.data == item)
				return element;
		}
		return null;
	}
}
