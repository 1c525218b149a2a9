/*
 * Declares the editing operations over a configuration XmlDocument: existence checks, creation
 * from OleDB tables, copying, renaming, promotion, validation and deletion of base entities,
 * business entities, controllers, lookups and related nodes. Most calls receive the document as a
 * parameter instead of the implementer holding one, so the caller decides which loaded document is
 * changed and when it is saved. An Errors property sits beside the mostly boolean results.
 */
using System;
using System.Linq;
using System.Xml;
using Silver.Core;
using Silver.Configuration;
using Silver.Models;

namespace Silver.Configuration
{
	/// <summary>
	/// Maintain the XML Configuration document.
	/// To make any change to the Configuration file (xml), use these methods
	/// </summary>
	public interface IConfigurationMaintenance
	{
		/// <summary>
		/// Error collection exposed by the implementer and read separately from what each method
		/// returns.
		/// </summary>
		Errors Errors { get; }

		bool BaseEntityExists(XmlDocument configDoc, string baseEntity);
		/// <summary>
		/// Takes an already located base entity node rather than the whole document, so the caller
		/// must find that node first.
		/// </summary>
		bool BaseEntityHasPrimaryKey(XmlNode nodBaseEntity);
		bool BusinessEntityAddElement(XmlDocument configDoc, string businessEntityName, string elementName);
		void CompleteDomains(XmlDocument configDoc, string solutionName);
		bool CopyBusinessController(XmlDocument configDoc, string businessControllerName, string newBusinessControllerName);
		bool CopyBusinessEntity(XmlDocument configDoc, string businessEntityName, string newBusinessEntityName);
		/// <summary>
		/// Callers still compile against this member, but the Obsolete attribute, which has a
		/// message and no error flag, makes each use raise a compiler warning.
		/// </summary>
		[Obsolete("Use Duplicate Method from LookupEditService")]
		bool CopyLookUp(XmlDocument configDoc, string lookUpName, string newName);
		/// <summary>
		/// Both OleDB creation methods take a connection string plus an identifier and table name,
		/// the same pair that TableExistsAsBaseEntity and TableExistsAsLookUp accept.
		/// </summary>
		bool CreateBaseEntityFromOleDBTopic(XmlDocument configDoc, string type, string connectionString, string identifier, string tableName, string baseEntityName);
		bool CreateBasicBusinessControllerVersion(XmlDocument configDoc, string businessControllerName, string newSingleName, string newListName);
		bool CreateLookUpFromOleDBTopic(XmlDocument configDoc, string connectionString, string domain, string identifier, string tableName, string lookUpName, string keyColumn, string keyDataType, string codeColumn, string descriptionColumn);
		bool DeleteBaseEntity(XmlDocument configDoc, string baseEntityName, string baseEntityDomain);
		bool DeleteBaseEntityProperty(XmlDocument configDoc, string baseEntityName, string baseEntityPropertyName);
		bool DeleteBusinessController(XmlDocument configDoc, string businessControllerName);
		/// <summary>
		/// Unlike the other deletes, this one returns a string rather than a bool and takes a
		/// runTest flag.
		/// </summary>
		string DeleteBusinessControllerAll(XmlDocument configDoc, string businessControllerName, bool runTest);
		bool DeleteBusinessEntity(XmlDocument configDoc, string businessEntityName);
		bool DeleteBusinessEntityBaseEntityMapping(XmlDocument configDoc, string businessEntityName, string baseEntityName);
		bool DeleteBusinessEntityList(XmlDocument configDoc, string businessEntityListName);
		bool DeleteBusinessEntityMethod(XmlDocument configDoc, string businessEntityName, string methodName);
		bool DeleteBusinessEntityPropertyMapping(XmlDocument configDoc, string businessEntityName, string baseEntityName, string baseEntityPropertyName);
		bool DeleteCopyAction(XmlDocument configDoc, string copyActionName);
		bool DeleteLookUp(XmlDocument configDoc, string lookUpName);
		bool DeleteSilverBusinessEntity(XmlDocument configDoc, string businessControllerName, string silverBusinessEntityName);
		bool DeleteSilverBusinessEntityLinkedList(XmlDocument configDoc, string silverBusinessEntityName, string linkedListName);
		bool DeleteSilverBusinessEntityReference(XmlDocument configDoc, string businessControllerName, string silverBusinessEntityName);
		/// <summary>
		/// Checks a name alone, with no document, whereas IsValidatorFunction takes the
		/// configuration document as well.
		/// </summary>
		bool IsBasementCaller(string basementCaller);
		bool IsValidatorFunction(XmlDocument configDoc, string basementCaller);
		bool PromoteBusinessEntityToBusinessController(XmlDocument configDoc, string businessEntityName, string businessControllerName);
		/// <summary>
		/// Rename Base Entity in Configuration file
		/// </summary>
		/// <param name="baseEntityName">BaseEntity to Edit</param>
		/// <param name="newBaseEntityName">New name</param>
		bool RenameBaseEntity(XmlDocument configDoc, string baseEntityName, string newBaseEntityName);
		/// <summary>
		/// Uses oldName and newName, where the other rename and copy methods name the parameters
		/// after the item kind.
		/// </summary>
		bool RenameBusinessEntityList(XmlDocument configDoc, string oldName, string newName);
		bool TableExistsAsBaseEntity(XmlDocument configDoc, string identifier, string tableName);
		bool TableExistsAsLookUp(XmlDocument configDoc, string identifier, string tableName);
		bool ValidateBusinessController(XmlDocument configDoc, string businessControllerName);
		bool DeleteBasementCall(XmlDocument doc, string basementCall);
	}
}
