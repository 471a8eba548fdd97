namespace DocumentoAlvevik.Interfaces
{
	/// <summary>
	/// Interface for all Xml CRUD operations
	/// </summary>
	internal interface IXmlCrud<T>
	{
		/// <summary>
		/// Records are addressed by a string Id for retrieval and deletion.
		/// </summary>
		T Retrieve(string Id);

		bool Delete(string Id);

		bool Insert(T t);

		bool Update(T t);
	}
}
