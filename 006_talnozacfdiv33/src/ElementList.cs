/// <summary>
/// Clase que representa un elemento de lista.
/// </summary>
namespace talnoza.cfdi.v33
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A typed view over a parent's Childs dictionary. It holds no items of its own; everything is
	/// read from and written to the parent.
	/// </summary>
	public class ElementList<T> where T : ElementCFDI,new()
	{
		/// <summary>
		/// Especifica el elemento padre al cual pertenece la lista.
		/// </summary>
		public ElementCFDI Parent { get; set; }
		/// <summary>
		/// Recibe como parámetro el elemento padre.
		/// </summary>
		/// <param name="parent">Parámetro que representa el elemento del XML de cfdi.</param>
		public ElementList(ElementCFDI parent)
		{
			this.Parent=parent;
		}
		/// <summary>
		/// Método para crear una nueva lista de elementos.
		/// </summary>
		/// <returns>Retorna una hilera de los elementos.</returns>
		public IList<T> List() 
		{
			List<T> list = new List<T>();
            foreach (KeyValuePair<string, ElementCFDI> kvp in Parent.Childs)
            {
				// Children of other types are skipped, so the list can be shorter than Childs.
				if (kvp.Value is T)
					list.Add((T)kvp.Value);
            }

			return list;
		}
		/// <summary>
		/// Método para agregar un nuevo elemento a la lista.
		/// </summary>
		/// <returns>Retorna la cadena del nuevo elemento.</returns>
		public T AddNew() 
		{
			T element = new T();
			// A GUID key keeps new items from colliding with existing keys.
			Parent.Childs.Add(Guid.NewGuid().ToString("N"),element);
			return element;
		}

		/// <summary>
		/// Método para agregar un elemento a la lista.
		/// </summary>
		/// <param name="obj">Parámetro que especifica el elemento a agregar.</param>
		public void AddNew(T obj)
		{
			Parent.Childs.Add(Guid.NewGuid().ToString("N"), obj);
		}

	}
}
