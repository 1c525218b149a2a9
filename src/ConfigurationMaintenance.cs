/*
 * Edits an XML configuration document in place. Each public method takes the caller's XmlDocument,
 * finds elements under the document element by their name attributes, and then validates, copies,
 * renames, creates or removes BusinessControllers, SilverBusinessEntities, BusinessEntities,
 * BusinessEntityLists, BaseEntities, BusinessObjects, LookUps, CopyActions and BasementCalls.
 * These elements refer to one another only by name strings, so the cascading methods follow those
 * links and count references before removing a shared part. Many methods signal failure by
 * returning false and adding an Error to the instance's errors collection, which only grows and is
 * read through the Errors property. Nothing here saves the document.
 */
using System;
using System.Xml;
using System.Data;

using Silver.Core;
using Silver.Core.Extensions;

namespace Silver.Configuration
{
    /// <summary>
    /// One instance keeps one error list for its whole lifetime. A caller reading Errors after a
    /// call also sees errors left by every earlier failing call on the same instance. To isolate
    /// one operation, use a fresh instance or note the count before the call.
    /// </summary>
    public class ConfigurationMaintenance : IConfigurationMaintenance

    {
        /// <summary>
        /// Shared sink for failures of every method on this instance. Methods add to it but none
        /// removes entries, and ValidateBusinessController adds its findings only as one batch at
        /// the end.
        /// </summary>
        Errors errors = new Errors();

        /// <summary>
        /// Needs no setup, because the only state, the errors field, is created by its initializer.
        /// </summary>
        public ConfigurationMaintenance()

        {

        }

        /// <summary>
        /// Checks are nested, so each one needs the one before it to pass. A missing controller, a
        /// missing Main reference or a definition that points at no BusinessEntity each yield one
        /// error and stop there. The BaseEntity check can add one error per mapped BaseEntity.
        /// Errors gather in tempErrors, so the return value reflects this call alone. Example: a
        /// Main BusinessEntity mapping three BaseEntities, one without a key property and one with
        /// two, records two errors and returns false.
        /// </summary>
        public bool ValidateBusinessController(XmlDocument configDoc, string businessControllerName)
        {
            // Validate BusinessController
            Errors tempErrors = new Errors();
            // Validates
            // - the existence of a "Main" <SilverBusinessEntity> in the references of the BusinessController
            //   specified by <businessControllerName>
            // - the existence of the <BusinessEntity> ref'ed in silverBusinessEntityName
            // - whether there are <BaseEntity>'s that do not have a primary key or have multiple primary keys
            // Record all errors found in private <errors>

            // locate the BusinessController with name=<businessControllerName>
            XmlNode nodBusinessController = configDoc.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + businessControllerName + "']");
            if (nodBusinessController != null)
            {
                // locate the Main <SilverBusinessEntity>
                XmlNode nodSilverBusinessEntity = nodBusinessController.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@behaviour='Main']");
                if (nodSilverBusinessEntity != null)
                {
                    // locate the underlying <BusinessEntity> from the attribute [businessEntityName] of the
                    // <SilverBusinessEntity> definition that the reference names
                    XmlNode nodBusinessEntity = configDoc.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name=/*/SilverBusinessEntities/SilverBusinessEntity[@name='" + nodSilverBusinessEntity.Attributes["name"].Value + "']/@businessEntityName]");
                    if (nodBusinessEntity != null)
                    {
                        // locate the <BaseEntity> children of the Main <BusinessEntity>
                        XmlNodeList nodBaseEntityMapList = nodBusinessEntity.SelectNodes("BaseEntity");
                        //
                        foreach (XmlNode nodBaseEntityMap in nodBaseEntityMapList)
                        {
                            // locate the <BaseEntity>
                            XmlNode nodBaseEntity = configDoc.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + nodBaseEntityMap.Attributes["name"].Value + "']");
                            // locate all primary key <Properties> in the Main <BusinessEntity>
                            XmlNodeList nodPrimaryKeyList = nodBaseEntity.SelectNodes("Properties/Property[@primaryKey='true']");
                            // if a <BaseEntity> does not have primary key columns
                            if (nodPrimaryKeyList.Count == 0)
                            {
                                // Only properties whose primaryKey equals the exact text 'true'
                                // count, because the XPath comparison is case-sensitive. An
                                // unmarked property, or one marked 'True', is not a key.
                                tempErrors.Add(new Error("BaseEntity [" + nodBaseEntity.Attributes["name"].Value + "] has no primary key"));
                            }
                            else if (nodPrimaryKeyList.Count >= 2)
                            {
                                // Any count of two or more gives this single message, so three key
                                // properties still produce one error for the BaseEntity.
                                tempErrors.Add(new Error("BaseEntity [" + nodBaseEntity.Attributes["name"].Value + "] has multiple primary keys"));
                            }
                        }
                    }
                    else
                    {
                        tempErrors.Add(new Error("SilverBusinessEntity [" + nodSilverBusinessEntity.Attributes["name"].Value + "]: Attribute 'businessEntityName' does not refer to existing BusinessEntity"));
                    }
                }
                else
                {
                    // Reached when no reference in the controller has behaviour 'Main'; references
                    // with other behaviours are not examined.
                    tempErrors.Add(new Error("BusinessController [" + businessControllerName + "] has no Main SilverBusinessEntity"));
                }
            }
            else
            {
                tempErrors.Add(new Error("BusinessController named [" + businessControllerName + "] not found"));
            }

            // if any errors were found, record them in private <errors> and return false
            if (tempErrors.Count > 0)
            {
                // These are appended after whatever earlier calls recorded. Nothing is added to
                // the shared list when every check passes.
                errors.AddRange(tempErrors);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the named controller. For each SilverBusinessEntity it references, it also
        /// removes the root definition of that name when no other controller references it.
        /// BusinessEntities, lists, BaseEntities and BusinessObjects behind those definitions stay
        /// in the document. Example: a controller references Orders and Customers, and another
        /// controller also references Orders; the Customers definition goes but Orders stays. A
        /// missing controller records an error and returns false with nothing changed.
        /// </summary>
        public bool DeleteBusinessController(XmlDocument configDoc, string businessControllerName)
        {
            bool result = false;

            // locate the BusinessController with name=<businessControllerName>
            XmlNode nodBusinessController = configDoc.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + businessControllerName + "']");
            if (nodBusinessController == null)
            {
                // The document is left untouched, and the error text is the same one
                // ValidateBusinessController records for a missing controller.
                errors.Add(new Error("BusinessController named [" + businessControllerName + "] not found"));
            }
            else
            {
                // remove the references to all <SilverBusinessEntity>'s
                XmlNodeList nodSilverBusinessEntityList = nodBusinessController.SelectNodes("SilverBusinessEntities/SilverBusinessEntity");

                foreach (XmlNode nodSilverBusinessEntity in nodSilverBusinessEntityList)
                {
                    String sSilverBusinessEntityName = nodSilverBusinessEntity.Attributes["name"].Value;
                    XmlNodeList list = configDoc.DocumentElement.SelectNodes("BusinessControllers/BusinessController/SilverBusinessEntities/SilverBusinessEntity[@name='" + sSilverBusinessEntityName + "']");
                    // The controller is still attached while this loop runs, so the query counts
                    // its own reference too. A count of 1 means no other controller uses the name;
                    // 2 means one other does. Behaviour is not compared, so an ExtendedListSearch
                    // reference in another controller also keeps the definition.
                    if (list.Count <= 1)
                    {
                        XmlNode nodSilverBusinessEntityDef = configDoc.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + sSilverBusinessEntityName + "']");
                        // A reference whose definition cannot be found is passed over without an
                        // error.
                        if (nodSilverBusinessEntityDef != null)
                            nodSilverBusinessEntityDef.ParentNode.RemoveChild(nodSilverBusinessEntityDef);
                    }
                }

                // remove the <BusinessController>
                nodBusinessController.ParentNode.RemoveChild(nodBusinessController);
                result = true;
            }

            return result;
        }


        /// <summary>
        /// Returns an HTML-marked report, using &lt;b&gt; and &lt;br/&gt; tags, of a cascading
        /// delete. With runTest true the same checks run, but every RemoveChild is skipped and the
        /// wording is in the future tense. The cascade goes: controller; Main SilverBusinessEntity
        /// definition plus ExtendedListSearch references to it; BusinessEntity; its
        /// BusinessEntityLists and the LinkedLists built on them; CopyActions whose source is the
        /// BusinessEntity; then the Main BaseEntity with its BusinessObject. Each step runs only
        /// when the step before removed, or would remove, its part.
        /// </summary>
        public String DeleteBusinessControllerAll(XmlDocument configDoc, string businessControllerName, bool runTest)
        {
            // delete or test deletion of the (version of) the <BusinessController>
            // but only remove associated <BusinessEntity>'s that are not in use by other <BusinessController>'s
            // return explanation of application results

            String result = "";

            // locate the BusinessController with name=<businessControllerName>
            XmlNode nodBusinessController = configDoc.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + businessControllerName + "']");
            if (nodBusinessController != null)
            {
                String sSilverBusinessEntityName = "";
                String sBusinessEntityName = "";
                String sBusinessEntityListName = "";
                String sBaseEntityName = "";
                String sBusinessObjectName = "";

                // Each step appends to result, so the report reads in the order the steps run. The
                // two branches at the end assign to result instead.
                if (runTest)
                    result = result + " The BusinessController" + businessControllerName + " will be removed.";
                else
                    result = result + " The BusinessController" + businessControllerName + " was removed.";
                // The controller is detached before its children are read. Its child nodes stay
                // reachable through the detached node, so the Main reference is still found. In a
                // real run, however, the document-wide queries that follow no longer see this
                // controller, nor the SilverBusinessEntity definition removed below, so a part
                // counted there is in use elsewhere from one reference on, not from two.
                if (!runTest)
                    nodBusinessController.ParentNode.RemoveChild(nodBusinessController);
                // Example: a second controller also has Orders as Main. Test mode still sees both
                // references, so 2 > 1; a real run sees only the other one, so 1 > 0. Both modes
                // therefore keep Orders. With no second user the counts are 1 and 0, and Orders
                // goes.
                int ownReferences = runTest ? 1 : 0;

                // locate the Main <SilverBusinessEntity> as defined in the current (version of the) <BusinessController>
                XmlNode nodSilverBusinessEntity = nodBusinessController.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@behaviour='Main']");
                // Without a Main reference, only the controller itself is, or would be, removed,
                // and the report is replaced in the else branch below.
                if (nodSilverBusinessEntity != null)
                {
                    sSilverBusinessEntityName = nodSilverBusinessEntity.Attributes["name"].Value;

                    // locate the Main <SilverBusinessEntity> that is referenced in one or more versions of the <BusinessController>
                    XmlNode nodSilverBusinessEntityDef = configDoc.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + sSilverBusinessEntityName + "']");

                    // locate versions of the <BusinessController> that reference the Main <SilverBusinessEntity>
                    XmlNodeList nodList1 = configDoc.DocumentElement.SelectNodes("BusinessControllers/BusinessController/SilverBusinessEntities/SilverBusinessEntity[@name='" + sSilverBusinessEntityName + "' and @behaviour='Main']");
                    // locate extended lists that reference the Main <SilverBusinessEntity>
                    XmlNodeList nodList2 = configDoc.DocumentElement.SelectNodes("BusinessControllers/BusinessController/SilverBusinessEntities/SilverBusinessEntity[@name='" + sSilverBusinessEntityName + "' and @behaviour='ExtendedListSearch']");
                    // Collects the owning controller names for the report; an empty string later
                    // means there is no ExtendedListSearch reference. In test mode the controller
                    // being deleted is still attached, so its own ExtendedListSearch references
                    // are listed too.
                    String sExtendedListSearch = "";
                    // foreach extended list that references the Main <SilverBusinessEntity> ...
                    foreach (XmlNode nodSilverBusinessEntityRef in nodList2)
                    {
                        // ParentNode.ParentNode climbs from the reference, over its
                        // SilverBusinessEntities container, to the BusinessController.
                        sExtendedListSearch = sExtendedListSearch + "BusinessController: " + nodSilverBusinessEntityRef.ParentNode.ParentNode.Attributes["name"].Value;
                    }

                    // if more than one <BusinessController> is using the Main <SilverBusinessEntity> ...
                    if (nodList1.Count > ownReferences)
                    {
                        // we won't be deleting the corresponding <SilverBusinessEntity>, <BusinessEntityList>, <BusinessEntity>, <BaseEntity>, and <BusinessObject>
                        if (runTest)
                            result = result + " The main SilverBusinessEntity <b>" + sSilverBusinessEntityName + "</b> is in use in other BusinessControllers and will not be removed.<br/><br/>";
                        else
                            result = result + " The main SilverBusinessEntity <b>" + sSilverBusinessEntityName + "</b> is in use in other BusinessControllers and was not removed.<br/><br/>";
                    }
                    else
                    {
                        if (runTest)
                            result = result + " The main SilverBusinessEntity <b>" + sSilverBusinessEntityName + "</b> will be removed.<br/>";
                        else
                            result = result + " The main SilverBusinessEntity <b>" + sSilverBusinessEntityName + "</b> was removed.<br/>";
                        // The definition is removed here, before count4 is taken below. That order
                        // is why a real run compares count4 with 0.
                        if (!runTest)
                            nodSilverBusinessEntityDef.ParentNode.RemoveChild(nodSilverBusinessEntityDef);
                        // if there exists one or more extended lists
                        if (sExtendedListSearch.Length > 0)
                        {
                            String sMessage;
                            if (runTest)
                                sMessage = " The SilverBusinessEntity will be removed from the following BusinessControllers:<br/>" + sExtendedListSearch + "<br/>";
                            else
                                sMessage = " The SilverBusinessEntity was removed from the following BusinessControllers:<br/>" + sExtendedListSearch + "<br/>";
                            result = result + sMessage;
                            // Extended list references are cleared only when the definition itself
                            // goes, so no controller keeps a reference to a removed definition.
                            // When the definition stays in use, these references stay as well.
                            if (!runTest)
                            {
                                // ... loop through the extended lists and remove them
                                foreach (XmlNode nodSilverBusinessEntityRef in nodList2)
                                {
                                    nodSilverBusinessEntityRef.ParentNode.RemoveChild(nodSilverBusinessEntityRef);
                                }
                            }
                        }
                        else
                        {
                            // Only closes the paragraph in the report when there are no extended
                            // lists to name.
                            result += "<br/>";
                        }
                    }

                    // Repeats the test above so the deeper cascade runs only when the Main
                    // definition was removed, or would be in test mode. In a real run the detached
                    // definition still carries its businessEntityName attribute, so it can be read
                    // here.
                    if (nodList1.Count <= ownReferences)
                    {
                        sBusinessEntityName = nodSilverBusinessEntityDef.Attributes["businessEntityName"].Value;

                        // locate BusinessEntity associated with the SilverBusinessEntity
                        XmlNode nodBusinessEntity = configDoc.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + sBusinessEntityName + "']");
                        // get the name of the Main <BaseEntity>
                        sBaseEntityName = nodBusinessEntity.SelectSingleNode("BaseEntity[@behaviour='Main']").Attributes["name"].Value;

                        // locate the Main <BaseEntity> as defined in the <BusinessEntity>
                        XmlNode nodBaseEntity = configDoc.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + sBaseEntityName + "']");
                        // get the name of the <BusinessObject>
                        sBusinessObjectName = nodBaseEntity.Attributes["businessObjectName"].Value;
                        // check if the <BaseEntity> is being used anywhere else
                        XmlNodeList list3 = configDoc.DocumentElement.SelectNodes("BusinessEntities/BusinessEntity/BaseEntity[@name='" + sBaseEntityName + "']");
                        // Counts the BusinessEntities that map this BaseEntity. It is taken before
                        // the BusinessEntity is removed below, so the one being deleted is
                        // included in both modes. The later test therefore compares with 1 instead
                        // of ownReferences.
                        int count3 = list3.Count;
                        // check if the <BusinessEntity> is being used anywhere else
                        XmlNodeList list4 = configDoc.DocumentElement.SelectNodes("SilverBusinessEntities/SilverBusinessEntity[@businessEntityName='" + sBusinessEntityName + "']");
                        int count4 = list4.Count;
                        // count4 counts the SilverBusinessEntity definitions that point at this
                        // BusinessEntity. In a real run the definition removed above is no longer
                        // counted, so 1 already means another one exists.
                        if (count4 > ownReferences)
                        {
                            if (runTest)
                                result = result + " The main BusinessEntity <b>" + sBusinessEntityName + "</b> is in use within other SilverBusinessEntities and will not be removed.<br/><br/>";
                            else
                                result = result + " The main BusinessEntity <b>" + sBusinessEntityName + "</b> is in use within other SilverBusinessEntities and was not removed.<br/><br/>";
                        }
                        else
                        {
                            if (runTest)
                                result = result + " The main BusinessEntity <b>" + sBusinessEntityName + "</b> will be removed.<br/><br/>";
                            else
                                result = result + " The main BusinessEntity <b>" + sBusinessEntityName + "</b> was removed.<br/><br/>";
                            if (!runTest)
                            {
                                // Removed only in a real run. The lists, CopyActions and
                                // BaseEntity below depend on the same count4 test, not on this
                                // removal.
                                nodBusinessEntity.ParentNode.RemoveChild(nodBusinessEntity);
                            }
                        }
                        // Same condition as the branch above: everything hanging off the
                        // BusinessEntity is considered only when the BusinessEntity itself goes.
                        if (count4 <= ownReferences)
                        {
                            // locate lists associated with the BusinessEntity
                            XmlNodeList nodBusinessEntityListList = configDoc.DocumentElement.SelectNodes("BusinessEntityLists/BusinessEntityList[@businessEntityName='" + sBusinessEntityName + "']");
                            // Every list naming this BusinessEntity goes, not only the one the
                            // Main definition used as its MainList.
                            foreach (XmlNode nodBusinessEntityList in nodBusinessEntityListList)
                            {
                                sBusinessEntityListName = nodBusinessEntityList.Attributes["name"].Value;
                                if (runTest)
                                    result = result + " The BusinessEntityList <b>" + sBusinessEntityListName + "</b> will be removed.<br/>";
                                else
                                    result = result + " The BusinessEntityList <b>" + sBusinessEntityListName + "</b> was removed.<br/>";
                                if (!runTest)
                                    nodBusinessEntityList.ParentNode.RemoveChild(nodBusinessEntityList);
                                // locate lists on SilverBusinessEntity's that were based on Main list
                                XmlNodeList nodSilverBusinessEntityLinkedListList = configDoc.DocumentElement.SelectNodes("SilverBusinessEntities/SilverBusinessEntity/LinkedLists/BusinessEntityList[@baseListName='" + sBusinessEntityListName + "']");
                                String sMessage2 = "";
                                foreach (XmlNode nodSilverBusinessEntityLinkedList in nodSilverBusinessEntityLinkedListList)
                                {
                                    // Two levels up from a LinkedLists entry is the
                                    // SilverBusinessEntity definition that owns it.
                                    String sSilverBusinessEntity = nodSilverBusinessEntityLinkedList.ParentNode.ParentNode.Attributes["name"].Value;
                                    String sLinkedListName = nodSilverBusinessEntityLinkedList.Attributes["name"].Value;
                                    sMessage2 = sMessage2 + "    SilverBusinessEntity: <b>" + sSilverBusinessEntity + "</b>, LinkedList: <b>" + sLinkedListName + "</b><br/>";
                                }
                                if (sMessage2.Length > 0)
                                {
                                    if (runTest)
                                        result = result + "   The following associated LinkedLists will also be removed.<br/>" + sMessage2 + "<br/>";
                                    else
                                        result = result + "   The following associated LinkedLists were also removed.<br/>" + sMessage2 + "<br/>";
                                    if (!runTest)
                                    {
                                        // ... loop through the List list and remove them
                                        foreach (XmlNode nlSilverBusinessEntityLinkedList in nodSilverBusinessEntityLinkedListList)
                                        {
                                            nlSilverBusinessEntityLinkedList.ParentNode.RemoveChild(nlSilverBusinessEntityLinkedList);
                                        }
                                    }
                                }
                                else
                                {
                                    // Written once for each list that has no linked lists, so
                                    // several such lists repeat this line.
                                    result += "No associated LinkedLists found<br/><br/>";
                                }
                            }

                            // locate all CopyActions with <CopyAction source="businessEntityName">
                            XmlNodeList nodCopyActionsList = configDoc.DocumentElement.SelectNodes("CopyActions/CopyAction[@source='" + sBusinessEntityName + "']");

                            // Names are joined with <br/> for the report. An empty string means no
                            // CopyAction has this BusinessEntity as its source.
                            String CopyActionsList = "";
                            foreach (XmlNode nodCopyAction in nodCopyActionsList)
                            {
                                CopyActionsList = CopyActionsList + nodCopyAction.Attributes["name"].Value + "<br/>";
                            }
                            if (CopyActionsList.Length > 0)
                            {
                                if (runTest)
                                    result = result + " The following <b>CopyActions</b> are found and will be removed:<br>" + CopyActionsList + "<br/>";
                                else
                                    result = result + " The following <b>CopyActions</b> are found and were removed:<br>" + CopyActionsList + "<br/>";
                                if (!runTest)
                                {
                                    // ... loop through the List list and remove them
                                    foreach (XmlNode nodCopyAction in nodCopyActionsList)
                                    {
                                        nodCopyAction.ParentNode.RemoveChild(nodCopyAction);
                                    }
                                }
                            }
                            else
                            {
                                if (runTest)
                                    result += " There are no related CopyActions found.<br/><br/>";
                                else
                                    result += " There were no related CopyActions found.<br/><br/>";
                            }

                            // Example: the BaseEntity is mapped by this BusinessEntity and one
                            // other, so count3 is 2 and it stays. Only a lone mapping, a count of
                            // 1, lets the BaseEntity and its BusinessObject go.
                            if (count3 > 1)
                            {
                                if (runTest)
                                    result = result + " The main BaseEntity <b>" + sBaseEntityName + "</b> is in use within other BusinessEntities and will not be removed.<br/><br/>";
                                else
                                    result = result + " The main BaseEntity <b>" + sBaseEntityName + "</b> is in use within other BusinessEntities and was not removed.<br/><br/>";
                            }
                            else
                            {
                                if (runTest)
                                    result = result + " The main BaseEntity <b>" + sBaseEntityName + "</b> will be removed, along with its associated BusinessObject <b>" + sBusinessObjectName + "</b>.<br/><br/>";
                                else
                                    result = result + " The main BaseEntity <b>" + sBaseEntityName + "</b> was removed, along with its associated BusinessObject <b>" + sBusinessObjectName + "</b>.<br/><br/>";
                                if (!runTest)
                                {
                                    // delete the <BaseEntity>
                                    nodBaseEntity.ParentNode.RemoveChild(nodBaseEntity);

                                    // locate BusinessObject associated with the BaseEntity
                                    XmlNode nodBusinessObject = configDoc.DocumentElement.SelectSingleNode("BusinessObjects/BusinessObject[@name='" + sBusinessObjectName + "']");
                                    // delete the <BusinessObject>
                                    nodBusinessObject.ParentNode.RemoveChild(nodBusinessObject);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Assignment, not append, so the opening sentence is replaced. In a real run
                    // the controller was already detached above, and no other part is examined.
                    result = "The specified BusinessController was found but the Main SilverBusinessEntity was not found.";
                    if (runTest)
                        result += " The BusinessController will be removed.";
                    else
                        result += " The BusinessController was removed.";
                }

            }
            else
            {
                // Same text in both modes, since nothing was found to change.
                result = "The specified BusinessController was not found.";
            }

            return result;

        }

        /// <summary>
        /// Makes a trimmed copy of a controller under newSingleName. It clones the controller, its
        /// Main SilverBusinessEntity definition, that definition's MainList BusinessEntityList, the
        /// BusinessEntity, its Main BaseEntity and that BaseEntity's BusinessObject. The clones are
        /// renamed to newSingleName (the list to newListName), repointed at one another and
        /// stripped of extra sections. All edits happen on detached clones, which are appended
        /// beside their sources only at the end. Returns false when the controller is not found.
        /// New names are not checked against existing ones, so callers supply unused names.
        /// </summary>
        public bool CreateBasicBusinessControllerVersion(XmlDocument configDoc, string businessControllerName, string newSingleName, string newListName)
        {
            bool result = false;

            XmlNode nodOldBusinessController = configDoc.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + businessControllerName + "']");
            if (nodOldBusinessController != null)
            {
                bool temp1 = true;
                bool temp2 = true;

                if (temp1 && temp2)
                {
                    result = true;
                    // copy the <BusinessController> into the new <BusinessController> node
                    XmlNode nodNewBusinessController = configDoc.CreateElement("BusinessController");
                    // Clone gives a deep, unattached copy, so edits below change only the copy
                    // until it is appended.
                    nodNewBusinessController = nodOldBusinessController.Clone();
                    // name the new <BusinessController> node and instantiate it in configDoc
                    nodNewBusinessController.Attributes["name"].Value = newSingleName;
                    if (nodNewBusinessController.Attributes["uiName"] != null)
                        nodNewBusinessController.Attributes["uiName"].Value = newSingleName;

                    // locate the new Main <SilverBusinessEntity>
                    XmlNode nodNewSilverBusinessEntity_Main = nodNewBusinessController.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@behaviour='Main']");

                    // rename the new Main <SilverBusinessEntity>
                    nodNewSilverBusinessEntity_Main.Attributes["name"].Value = newSingleName;

                    // remove extended lists they are not for named lists
                    XmlNodeList nodNewSilverBusinessEntity_ExtendedList = nodNewBusinessController.SelectNodes("SilverBusinessEntities/SilverBusinessEntity[@behaviour='ExtendedListSearch']");
                    // ExtendedListSearch references are removed from the copy. References with any
                    // other behaviour stay as cloned.
                    if (nodNewSilverBusinessEntity_ExtendedList != null)
                    {
                        foreach (XmlNode extendedSBE in nodNewSilverBusinessEntity_ExtendedList)
                            extendedSBE.ParentNode.RemoveChild(extendedSBE);
                    }

                    // remove ExtendedMethods
                    XmlNode nodNewExtendedMethods = nodNewBusinessController.SelectSingleNode("ExtendedMethods");
                    // Only the first ExtendedMethods child is looked up and removed.
                    if (nodNewExtendedMethods != null)
                        nodNewExtendedMethods.ParentNode.RemoveChild(nodNewExtendedMethods);

                    // locate the referenced Old <SilverBusinessEntity>
                    XmlNode nodOldSilverBusinessEntity_Main = nodOldBusinessController.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@behaviour='Main']");
                    // get the old name
                    String oldSingleName = nodOldSilverBusinessEntity_Main.Attributes["name"].Value;

                    // locate the Old <SilverBusinessEntity> definition
                    XmlNode nodOldSBE = configDoc.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + oldSingleName + "']");
                    // get the <BusinessEntity> name
                    String oldBusinessEntityName = nodOldSBE.Attributes["businessEntityName"].Value;
                    // create a new Main <SilverBusinessEntity/>
                    XmlNode nodNewSBE = configDoc.CreateElement("SilverBusinessEntity");
                    // The definition clone points at the BusinessEntity clone by name. Its
                    // businessEntityName gets newSingleName, the name the BusinessEntity clone
                    // receives below.
                    nodNewSBE = nodOldSBE.Clone();
                    nodNewSBE.Attributes["name"].Value = newSingleName;
                    nodNewSBE.Attributes["businessEntityName"].Value = newSingleName;
                    nodNewSBE.Attributes["silverBusinessEntityListName"].Value = newListName;

                    // update the <BusinessEntityList> name
                    XmlNode nodOldBEList = nodNewSBE.SelectSingleNode("MainList/BusinessEntityList");
                    // The old list name is read before the MainList entry is renamed, because it
                    // is needed further down to find the BusinessEntityList to clone.
                    String oldBusinessEntityListName = nodOldBEList.Attributes["name"].Value;
                    nodOldBEList.Attributes["name"].Value = newListName;
                    if (nodOldBEList.Attributes["uiNname"] != null)
                        nodOldBEList.Attributes["uiNname"].Value = newListName;
                    // After this, the MainList entry's name and baseListName, and the definition's
                    // silverBusinessEntityListName, all equal newListName.
                    nodOldBEList.Attributes["baseListName"].Value = newListName;

                    // remove unwanted <SilverBusinessEntity> nodes
                    XmlNode nodNewLinkedLists = nodNewSBE.SelectSingleNode("LinkedLists");
                    // LinkedLists, MatrixLists, Prints and Exports are dropped from the definition
                    // copy, each only if present.
                    if (nodNewLinkedLists != null)
                        nodNewLinkedLists.ParentNode.RemoveChild(nodNewLinkedLists);
                    XmlNode nodNewMatrixlists = nodNewSBE.SelectSingleNode("MatrixLists");
                    if (nodNewMatrixlists != null)
                        nodNewMatrixlists.ParentNode.RemoveChild(nodNewMatrixlists);
                    XmlNode nodNewPrints = nodNewSBE.SelectSingleNode("Prints");
                    if (nodNewPrints != null)
                        nodNewPrints.ParentNode.RemoveChild(nodNewPrints);
                    XmlNode nodNewExports = nodNewSBE.SelectSingleNode("Exports");
                    if (nodNewExports != null)
                        nodNewExports.ParentNode.RemoveChild(nodNewExports);


                    // create a new <BusinessEntityList/>
                    XmlNode nodOldBusinessEntityList = configDoc.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name='" + oldBusinessEntityListName + "']");
                    // The list clone is tied to the BusinessEntity clone by setting its
                    // businessEntityName to newSingleName.
                    XmlNode nodNewBusinessEntityList = configDoc.CreateElement("BusinessEntityList");
                    nodNewBusinessEntityList = nodOldBusinessEntityList.Clone();
                    nodNewBusinessEntityList.Attributes["name"].Value = newListName;
                    if (nodNewBusinessEntityList.Attributes["uiNname"] != null)
                        nodNewBusinessEntityList.Attributes["uiNname"].Value = newListName;
                    nodNewBusinessEntityList.Attributes["businessEntityName"].Value = newSingleName;

                    // create a new <BusinessEntity/>
                    XmlNode nodOldBE = configDoc.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + oldBusinessEntityName + "']");
                    XmlNode nodNewBE = configDoc.CreateElement("BusinessEntity");
                    nodNewBE = nodOldBE.Clone();
                    nodNewBE.Attributes["name"].Value = newSingleName;
                    if (nodNewBE.Attributes["uiName"] != null)
                        nodNewBE.Attributes["uiName"].Value = newSingleName;

                    // create a new base entity
                    XmlNode nodOldBaseEntity = null;
                    // Placeholders that the loop replaces with clones when it meets the mapping
                    // whose behaviour is Main.
                    XmlNode nodNewBaseEntity = configDoc.CreateElement("BaseEntity");
                    XmlNode nodOldBusinessObject = null;
                    XmlNode nodNewBusinessObject = configDoc.CreateElement("BusinessObject");

                    // Walks the BaseEntity mappings of the BusinessEntity clone. Only the Main
                    // mapping is renamed and trimmed; the others are kept as cloned and still name
                    // their source BaseEntities.
                    XmlNodeList nodBaseEntityList = nodNewBE.SelectNodes("BaseEntity");
                    foreach (XmlNode nodNew in nodBaseEntityList)
                    {
                        String oldBaseEntityName = "";
                        String newBaseEntityName = "";
                        bool doIt = false;

                        newBaseEntityName = nodNew.Attributes["name"].Value;

                        // The Main mapping in the copy is renamed to newSingleName so that it
                        // names the BaseEntity clone made next.
                        if (nodNew.Attributes["behaviour"].Value == "Main")
                        {
                            oldBaseEntityName = nodNew.Attributes["name"].Value;
                            nodNew.Attributes["name"].Value = newSingleName;
                            doIt = true;
                            // create a new <BaseEntity/>
                            nodOldBaseEntity = configDoc.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + oldBaseEntityName + "']");
                            // The BaseEntity clone is named newSingleName and points at a
                            // BusinessObject clone of the same name. That clone is made from the
                            // BusinessObject the source BaseEntity names, so the copy gets its own
                            // BusinessObject.
                            nodNewBaseEntity = nodOldBaseEntity.Clone();
                            nodNewBaseEntity.Attributes["name"].Value = newSingleName;
                            nodNewBaseEntity.Attributes["businessObjectName"].Value = newSingleName;
                            // create a new <BusinessObject/>
                            String oldBOName = nodOldBaseEntity.Attributes["businessObjectName"].Value;
                            nodOldBusinessObject = configDoc.DocumentElement.SelectSingleNode("BusinessObjects/BusinessObject[@name='" + oldBOName + "']");
                            nodNewBusinessObject = nodOldBusinessObject.Clone();
                            nodNewBusinessObject.Attributes["name"].Value = newSingleName;

                        }

                        if (doIt)
                        {
                            // Trims the Main mapping and the BaseEntity clone together. Each
                            // mapped property is paired with the BaseEntity clone's property of
                            // the same baseEntityPropertyName, and both are removed unless a
                            // reason below keeps them.
                            XmlNodeList nodPropertyMapList = nodNew.SelectNodes("Property");
                            foreach (XmlNode nodPropertyMap in nodPropertyMapList)
                            {
                                String baseEntityPropertyName = nodPropertyMap.Attributes["baseEntityPropertyName"].Value;

                                XmlNode nodBaseEntityProperty = nodNewBaseEntity.SelectSingleNode("Properties/Property[@baseEntityPropertyName='" + baseEntityPropertyName + "']");

                                // A property is kept when any of these holds: primaryKey is
                                // 'true'; its List child has listColumnField 'true'; its Search
                                // child has searchField 'true'; or some mapping in the same list
                                // is a foreign key segment whose synchMasterPropertyName is this
                                // property. Example: a Remarks property with none of these is
                                // removed from both clones, while a key property is never removed.
                                bool removeIt = true;

                                if (nodBaseEntityProperty.Attributes["primaryKey"] != null)
                                    if (nodBaseEntityProperty.Attributes["primaryKey"].Value == "true")
                                        removeIt = false;

                                XmlNode nodBaseEntityListNode = nodPropertyMap.SelectSingleNode("List");
                                if (nodBaseEntityListNode != null)
                                    if (nodBaseEntityListNode.Attributes["listColumnField"] != null)
                                        if (nodBaseEntityListNode.Attributes["listColumnField"].Value == "true")
                                            removeIt = false;

                                XmlNode nodBaseEntitySearch = nodPropertyMap.SelectSingleNode("Search");
                                if (nodBaseEntitySearch != null)
                                    if (nodBaseEntitySearch.Attributes["searchField"] != null)
                                        if (nodBaseEntitySearch.Attributes["searchField"].Value == "true")
                                            removeIt = false;

                                // it cannot be removed if it is a foreign key to another mapped <BaseEntity> in the <BusinessEntity>
                                foreach (XmlNode nodPropertyMap2 in nodPropertyMapList)
                                {
                                    // Scans every mapping of the list, this one included, for a
                                    // foreign key segment that synchronises from this property.
                                    if (nodPropertyMap2.Attributes["isForeignKeySegment"] != null)
                                        if (nodPropertyMap2.Attributes["isForeignKeySegment"].Value == "true")
                                            if (nodPropertyMap2.Attributes["synchMasterPropertyName"] != null)
                                                if (nodPropertyMap2.Attributes["synchMasterPropertyName"].Value == baseEntityPropertyName)
                                                    removeIt = false;
                                }

                                // Only the clones lose properties; the source BusinessEntity and
                                // BaseEntity keep all of theirs.
                                if (removeIt)
                                {
                                    // remove the <BusinessEntity> property map
                                    nodNew.RemoveChild(nodPropertyMap);
                                    // remove the <BaseEntity> property
                                    nodBaseEntityProperty.ParentNode.RemoveChild(nodBaseEntityProperty);
                                }
                            }
                        }

                    }

                    // Each clone becomes the last child of its source's parent, so the source
                    // elements keep their positions.
                    if (result)
                    {
                        // add items to configDoc
                        nodOldBusinessController.ParentNode.AppendChild(nodNewBusinessController);
                        nodOldSBE.ParentNode.AppendChild(nodNewSBE);
                        nodOldBusinessEntityList.ParentNode.AppendChild(nodNewBusinessEntityList);
                        nodOldBE.ParentNode.AppendChild(nodNewBE);
                        nodOldBusinessObject.ParentNode.AppendChild(nodNewBusinessObject);
                        nodOldBaseEntity.ParentNode.AppendChild(nodNewBaseEntity);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Inserts a deep copy of a controller directly after it, changing only the name attribute.
        /// The copy references the same SilverBusinessEntity definitions, so both controllers now
        /// share them, and DeleteBusinessController on either one then finds two references and
        /// keeps each shared definition. Fails with an error when the source is missing or the new
        /// name is already a controller name.
        /// </summary>
        public bool CopyBusinessController(XmlDocument configDoc, String businessControllerName, String newBusinessControllerName)
        {
            bool result = false;

            // locate the <BusinessController> definition
            XmlNode nodBusinessController = configDoc.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + businessControllerName + "']");
            if (nodBusinessController == null)
            {
                errors.Add(new Error("BusinessController named [" + businessControllerName + "] not found"));
            }
            else if (configDoc.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + newBusinessControllerName + "']") != null)
            {
                errors.Add(new Error("A BusinessController named [" + newBusinessControllerName + "] is already present in current solution"));
            }
            else
            {
                // Deep copy, inserted directly after the original.
                XmlNode nodBusinessControllerCopy = nodBusinessController.CloneNode(true);
                // Only name changes; uiName and every child element are copied unchanged.
                nodBusinessControllerCopy.Attributes["name"].Value = newBusinessControllerName;
                nodBusinessController.ParentNode.InsertAfter(nodBusinessControllerCopy, nodBusinessController);
                result = true;
            }

            return result;
          
        }

        /// <summary>
        /// Removes the first reference with that name in the controller. The SilverBusinessEntity
        /// definition and other controllers' references stay. If either lookup fails, an error is
        /// recorded and false is returned.
        /// </summary>
        public bool DeleteSilverBusinessEntityReference(XmlDocument configDoc, string businessControllerName, string silverBusinessEntityName)
        {
            // remove the reference to a <SilverBusinessEntity> from a <BusinessController>

            bool result = false;

            // locate the BusinessController with name=<businessControllerName>
            XmlNode nodBusinessController = configDoc.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + businessControllerName + "']");
            if (nodBusinessController != null)
            {
                // locate the reference to the <SilverBusinessEntity>
                XmlNode nodSilverBusinessEntity = nodBusinessController.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + silverBusinessEntityName + "']");
                if (nodSilverBusinessEntity != null)
                {
                    // remove the reference
                    nodSilverBusinessEntity.ParentNode.RemoveChild(nodSilverBusinessEntity);
                    result = true;
                }
                else
                {
                    errors.Add(new Error("SilverBusinessEntity reference [" + silverBusinessEntityName + "] not found in Controller [" + businessControllerName + "]"));
                }
            }
            else
            {
                errors.Add(new Error("BusinessController by name [" + businessControllerName + "] not found"));
            }

            return result;
        }

        /// <summary>
        /// Removes a SilverBusinessEntity everywhere. ExtendedListSearch references to it are
        /// dropped, every controller that has it as Main is removed whole, and the root definition
        /// goes. Returns true only when at least one reference and the definition were both found.
        /// Changes are still made when it returns false, and no error is recorded. Example: a
        /// definition that no controller references is removed, yet the result is false.
        /// </summary>
        public bool DeleteSilverBusinessEntity(XmlDocument configDoc, string businessControllerName, string silverBusinessEntityName)
        {
            // remove <BusinessController> reference to a <SilverBusinessEntity>
            // and delete <SilverBusinessEntity> definition

            bool result = false;
            bool temp1 = false;
            bool temp2 = false;

            // locate all references to <SilverBusinessEntity>'s
            XmlNodeList nodSilverBusinessEntityList = configDoc.DocumentElement.SelectNodes("BusinessControllers/BusinessController/SilverBusinessEntities/SilverBusinessEntity[@name='" + silverBusinessEntityName + "']");

            foreach (XmlNode nodSilverBusinessEntity in nodSilverBusinessEntityList)
            {
                // The reference is tested first for ExtendedListSearch, then for Main. A removed
                // node keeps its attributes, so the second test can still read them.
                if (nodSilverBusinessEntity.Attributes["behaviour"].Value == "ExtendedListSearch")
                    nodSilverBusinessEntity.ParentNode.RemoveChild(nodSilverBusinessEntity);
                if (nodSilverBusinessEntity.Attributes["behaviour"].Value == "Main")
                {
                    // Two levels up from the reference is its controller, which is removed
                    // together with all its other references.
                    XmlNode nodBusinessController = nodSilverBusinessEntity.ParentNode.ParentNode;
                    nodBusinessController.ParentNode.RemoveChild(nodBusinessController);
                }

                // Set for any matching reference, whatever its behaviour.
                temp1 = true;
            }

            // locate Definition of <SilverBusinessEntity>
            XmlNode nodSilverBusinessEntityDef = configDoc.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + silverBusinessEntityName + "']");
            if (nodSilverBusinessEntityDef != null)
            {
                nodSilverBusinessEntityDef.ParentNode.RemoveChild(nodSilverBusinessEntityDef);
                temp2 = true;
            }

            if (temp1 && temp2)
                result = true;

            // return result
            return result;
        }


        /// <summary>
        /// Matches the LinkedLists entry by its own name, not by baseListName. A missing definition
        /// or entry records an error and returns false.
        /// </summary>
        public bool DeleteSilverBusinessEntityLinkedList(XmlDocument configDoc, string silverBusinessEntityName, string linkedListName)
        {
            // remove <SilverBusinessEntity/LinkedList> reference

            bool result = false;

            // locate the SilverBusinessEntity
            XmlNode nodSilverBusinessEntity = configDoc.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + silverBusinessEntityName + "']");
            if (nodSilverBusinessEntity != null)
            {
                // locate the linked list
                XmlNode nodLinkedList = nodSilverBusinessEntity.SelectSingleNode("LinkedLists/BusinessEntityList[@name='" + linkedListName + "']");
                if (nodLinkedList != null)
                {
                    // remove the <BusinessEntityList> reference (but not the list itself)
                    nodLinkedList.ParentNode.RemoveChild(nodLinkedList);
                    result = true;
                }
                else
                {
                    errors.Add(new Error("LinkedList named [" + linkedListName + "] not found in SilverBusinessEntity [" + silverBusinessEntityName + "]"));
                }
            }
            else
            {
                errors.Add(new Error("SilverBusinessEntity named [" + silverBusinessEntityName + "] not found"));
            }

            // return result
            return result;
        }

        /// <summary>
        /// Only the list element is removed. MainList, LinkedLists and MatrixList entries that name
        /// it through baseListName, xList or yList stay in place.
        /// </summary>
        public bool DeleteBusinessEntityList(XmlDocument configDoc, string businessEntityListName)
        {
            // delete <BusinessEntityList>

            bool result = false;

            // locate the <BusinessEntityList> definition
            XmlNode nodBusinessEntityList = configDoc.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name='" + businessEntityListName + "']");
            if (nodBusinessEntityList != null)
            {
                // remove the <BusinessEntityList>
                nodBusinessEntityList.ParentNode.RemoveChild(nodBusinessEntityList);
                result = true;
            }
            else
            {
                errors.Add(new Error("No BusinessEntityList found by name [" + businessEntityListName + "]"));
            }

            // return result
            return result;
        }

        /// <summary>
        /// Renames a BusinessEntityList and repoints the references to it in SilverBusinessEntity
        /// definitions. Returns false without recording an error when no list has oldName. newName
        /// is not checked for a clash.
        /// </summary>
        public bool RenameBusinessEntityList(XmlDocument configDoc, string oldName, string newName)
        {
            // rename <BusinessEntityList>

            bool result = false;

            // locate the <BusinessEntityList> definition
            XmlNode nodBusinessEntityList = configDoc.DocumentElement.SelectSingleNode("BusinessEntityLists/BusinessEntityList[@name='" + oldName + "']");
            if (nodBusinessEntityList != null)
            {
                // rename the <BusinessEntityList>
                if (nodBusinessEntityList.Attributes["name"] != null)
                    nodBusinessEntityList.Attributes["name"].Value = newName;

                // A MainList entry takes newName in both name and baseListName, while a
                // LinkedLists entry only repoints baseListName and keeps its own name.
                XmlNodeList nodBusinessControllerReferenceList = configDoc.DocumentElement.SelectNodes("SilverBusinessEntities/SilverBusinessEntity/MainList/BusinessEntityList[@baseListName='" + oldName + "']");
                foreach (XmlNode nodBusinessControllerReference in nodBusinessControllerReferenceList)
                {
                    nodBusinessControllerReference.Attributes["baseListName"].Value = newName;
                    nodBusinessControllerReference.Attributes["name"].Value = newName;
                }

                XmlNodeList nodLinkedList = configDoc.DocumentElement.SelectNodes("SilverBusinessEntities/SilverBusinessEntity/LinkedLists/BusinessEntityList[@baseListName='" + oldName + "']");
                foreach (XmlNode nodLinkedListRef in nodLinkedList)
                {
                    nodLinkedListRef.Attributes["baseListName"].Value = newName;
                }

                // Matrix lists refer through xList and yList separately, so a MatrixList that uses
                // this list on both axes is updated by both loops.
                XmlNodeList nodMatrixListxLists = configDoc.DocumentElement.SelectNodes("SilverBusinessEntities/SilverBusinessEntity/MatrixLists/MatrixList[@xList='" + oldName + "']");
                foreach (XmlNode nodMatrixxListRef in nodMatrixListxLists)
                {
                    nodMatrixxListRef.Attributes["xList"].Value = newName;
                }

                XmlNodeList nodMatrixListyLists = configDoc.DocumentElement.SelectNodes("SilverBusinessEntities/SilverBusinessEntity/MatrixLists/MatrixList[@yList='" + oldName + "']");
                foreach (XmlNode nodMatrixyListRef in nodMatrixListyLists)
                {
                    nodMatrixyListRef.Attributes["yList"].Value = newName;
                }

                result = true;
            }

            // return result
            return result;
        }        

        /// <summary>
        /// Copies a BusinessEntity and every BusinessEntityList that names it. Child content is
        /// copied by assigning InnerXml, which re-parses the source's markup into the new element.
        /// Attributes are recreated one by one, with name replaced and version, when present, set
        /// to a fresh EntityVersion. Each list copy gets its old name plus '_Copy' and points at
        /// the new BusinessEntity. Example: OrderList for Order, copied to Order2, becomes
        /// OrderList_Copy with businessEntityName Order2. An existing target name records an error
        /// and returns false.
        /// </summary>
        public bool CopyBusinessEntity(XmlDocument configDoc, string businessEntityName, string newBusinessEntityName)
        {
            bool result = false;

            // locate the <BusinessEntity> definition
            XmlNode nodBusinessEntity = configDoc.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + businessEntityName + "']");
            // exit if <newBusinessEntityName> already exists
            XmlNode nodBusinessEntityTest = configDoc.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + newBusinessEntityName + "']");
            if (nodBusinessEntityTest != null)
            {
                errors.Add(new Error("A BusinessEntity named [" + newBusinessEntityName + "] is already present in current solution"));
            }
            else
            {
                // create the new <BusinessEntity> node
                XmlNode nodNewBusinessEntity = configDoc.CreateElement("BusinessEntity");
                // populate this <BusinessEntity>
                nodNewBusinessEntity.InnerXml = nodBusinessEntity.InnerXml;
                // copy the attributes for the new <BusinessEntity>
                foreach (XmlAttribute att in nodBusinessEntity.Attributes)
                {
                    XmlAttribute nodNewAttribute = configDoc.CreateAttribute(att.Name);
                    nodNewAttribute.Value = att.Value;
                    // Attributes keep their source order; only name and version differ from the
                    // source.
                    if (att.Name == "name")
                    {
                        nodNewAttribute.Value = newBusinessEntityName;
                    }
                    if (att.Name == "version")
                    {
                        nodNewAttribute.Value = EntityVersion();
                    }
                    nodNewBusinessEntity.Attributes.Append(nodNewAttribute);
                }

                // append the new <BusinessEntity>
                nodBusinessEntity.ParentNode.AppendChild(nodNewBusinessEntity);

                // locate associated <BusinessEntityList>'s
                XmlNodeList nodBusinessEntityListList = configDoc.DocumentElement.SelectNodes("BusinessEntityLists/BusinessEntityList[@businessEntityName='" + businessEntityName + "']");
                foreach (XmlNode nodBusinessEntityList in nodBusinessEntityListList)
                {
                    // create the new <BusinessEntityList> node
                    XmlNode nodNewBusinessEntityList = configDoc.CreateElement("BusinessEntityList");
                    // populate this <BusinessEntityList>
                    nodNewBusinessEntityList.InnerXml = nodBusinessEntityList.InnerXml;
                    // copy the attributes for the new <BusinessEntityList>
                    foreach (XmlAttribute att in nodBusinessEntityList.Attributes)
                    {
                        XmlAttribute nodNewAttribute = configDoc.CreateAttribute(att.Name);
                        nodNewAttribute.Value = att.Value;
                        if (att.Name == "name")
                        {
                            nodNewAttribute.Value = att.Value + "_Copy";
                        }
                        if (att.Name == "businessEntityName")
                        {
                            nodNewAttribute.Value = newBusinessEntityName;
                        }
                        if (att.Name == "version")
                        {
                            nodNewAttribute.Value = EntityVersion();
                        }
                        nodNewBusinessEntityList.Attributes.Append(nodNewAttribute);
                    }

                    // append the new <BusinessEntityList>
                    nodBusinessEntityList.ParentNode.AppendChild(nodNewBusinessEntityList);
                }

                // update return code
                result = true;
            }

            // return result
            return result;

        }


        /// <summary>
        /// Removes the BusinessEntity and every BusinessEntityList that names it.
        /// SilverBusinessEntity definitions that refer to it, and the BaseEntities it maps, stay. A
        /// missing name records an error and returns false.
        /// </summary>
        public bool DeleteBusinessEntity(XmlDocument configDoc, string businessEntityName)
        {
            bool result = false;

            // locate the <BusinessEntity> definition
            XmlNode nodBusinessEntity = configDoc.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + businessEntityName + "']");
            if (nodBusinessEntity != null)
            {
                // delete the <BusinessEntity>
                configDoc.DocumentElement.SelectSingleNode("BusinessEntities").RemoveChild(nodBusinessEntity);

                // locate associated <BusinessEntityList>'s
                XmlNodeList nodBusinessEntityListList = configDoc.DocumentElement.SelectNodes("BusinessEntityLists/BusinessEntityList[@businessEntityName='" + businessEntityName + "']");

                foreach (XmlNode nodBusinessEntityList in nodBusinessEntityListList)
                {
                    nodBusinessEntityList.ParentNode.RemoveChild(nodBusinessEntityList);
                }

                result = true;
            }
            else
            {
                errors.Add(new Error("No BusinessEntity found by name [" + businessEntityName + "]"));
            }

            return result;
        }

        /// <summary>
        /// Wraps a BusinessEntity in a new controller, provided the controller name is free and the
        /// entity has at least one BusinessEntityList. It creates a SilverBusinessEntity definition
        /// named after the entity, with the first list as its MainList. It then creates a
        /// controller whose only reference is that definition, with behaviour Main. When a
        /// definition with the entity's name already exists, nothing is added and false is returned
        /// without an error. A name clash and missing lists each record an error.
        /// </summary>
        public bool PromoteBusinessEntityToBusinessController(XmlDocument configDoc, string businessEntityName, string businessControllerName)
        {
            bool result = false;

            // exit if businessControllerName already in use
            XmlNode nodBusinessController = configDoc.DocumentElement.SelectSingleNode("BusinessControllers/BusinessController[@name='" + businessControllerName + "']");
            if (nodBusinessController == null)
            {
                // create <BusinessController/> by name =businessControllerName
                nodBusinessController = configDoc.CreateElement("BusinessController");
                XmlAttribute nodControllerAttribute1 = configDoc.CreateAttribute("name");
                nodControllerAttribute1.Value = businessControllerName;
                nodBusinessController.Attributes.Append(nodControllerAttribute1);
                XmlAttribute nodControllerAttribute2 = configDoc.CreateAttribute("description");
                nodControllerAttribute2.Value = "Auto promoted from BusinessEntity [" + businessEntityName + "]";
                nodBusinessController.Attributes.Append(nodControllerAttribute2);
                XmlAttribute nodControllerAttribute3 = configDoc.CreateAttribute("group");
                nodControllerAttribute3.Value = "AutoPromoted";
                nodBusinessController.Attributes.Append(nodControllerAttribute3);

                // settle if <BusinessEntity> has associated <BusinessEntityList>'s
                XmlNodeList nodBusinessEntityListList = configDoc.DocumentElement.SelectNodes("BusinessEntityLists/BusinessEntityList[@businessEntityName='" + businessEntityName + "']");
                if (nodBusinessEntityListList.Count > 0)
                {

                    // locate SilverBusinessEntity by name =BusinessEntity
                    XmlNode nodSilverBusinessEntity = configDoc.DocumentElement.SelectSingleNode("SilverBusinessEntities/SilverBusinessEntity[@name='" + businessEntityName + "']");
                    if (nodSilverBusinessEntity == null)
                    {
                        // create <SilverBusinessEntity/> by name =BusinessEntity
                        nodSilverBusinessEntity = configDoc.CreateElement("SilverBusinessEntity");

                        XmlAttribute nodNewAttribute1 = configDoc.CreateAttribute("name");
                        nodNewAttribute1.Value = businessEntityName;
                        nodSilverBusinessEntity.Attributes.Append(nodNewAttribute1);
                        XmlAttribute nodNewAttribute1b = configDoc.CreateAttribute("businessEntityName");
                        nodNewAttribute1b.Value = businessEntityName;
                        nodSilverBusinessEntity.Attributes.Append(nodNewAttribute1b);
                        XmlAttribute nodNewAttribute1c = configDoc.CreateAttribute("silverBusinessEntityListName");
                        // The first list in document order becomes both
                        // silverBusinessEntityListName and the MainList entry; the entity's other
                        // lists are not referenced.
                        nodNewAttribute1c.Value = nodBusinessEntityListList[0].Attributes["name"].Value;
                        nodSilverBusinessEntity.Attributes.Append(nodNewAttribute1c);

                        XmlNode nodNewMainList = configDoc.CreateElement("MainList");
                        nodSilverBusinessEntity.AppendChild(nodNewMainList);
                        XmlNode nodNewBusinessEntityList = configDoc.CreateElement("BusinessEntityList");

                        nodNewMainList.AppendChild(nodNewBusinessEntityList);

                        XmlAttribute nodNewAttribute2 = configDoc.CreateAttribute("name");
                        nodNewAttribute2.Value = nodBusinessEntityListList[0].Attributes["name"].Value;
                        nodNewBusinessEntityList.Attributes.Append(nodNewAttribute2);
                        XmlAttribute nodNewAttribute3 = configDoc.CreateAttribute("baseListName");
                        nodNewAttribute3.Value = nodBusinessEntityListList[0].Attributes["name"].Value;
                        nodNewBusinessEntityList.Attributes.Append(nodNewAttribute3);

                        // The definition joins the root's SilverBusinessEntities before the
                        // controller is built. The controller is appended only at the end of this
                        // branch, so every other path leaves the document unchanged.
                        configDoc.DocumentElement.SelectSingleNode("SilverBusinessEntities").AppendChild(nodSilverBusinessEntity);

                        XmlNode nodNewSilverBusinessEntities = configDoc.CreateElement("SilverBusinessEntities");
                        nodBusinessController.AppendChild(nodNewSilverBusinessEntities);
                        XmlNode nodNewSilverBusinessEntity = configDoc.CreateElement("SilverBusinessEntity");

                        nodNewSilverBusinessEntities.AppendChild(nodNewSilverBusinessEntity);
                        XmlAttribute nodNewAttribute4 = configDoc.CreateAttribute("name");
                        nodNewAttribute4.Value = businessEntityName;
                        nodNewSilverBusinessEntity.Attributes.Append(nodNewAttribute4);
                        XmlAttribute nodNewAttribute5 = configDoc.CreateAttribute("behaviour");
                        nodNewAttribute5.Value = "Main";
                        nodNewSilverBusinessEntity.Attributes.Append(nodNewAttribute5);

                        configDoc.DocumentElement.SelectSingleNode("BusinessControllers").AppendChild(nodBusinessController);
                        result = true;
                    }
                }
                else
                {
                    errors.Add(new Error("BusinessEntity does not have any configured BusinessEntityLists, promotion not possible"));
                }
            }
            else
            {
                errors.Add(new Error("BusinessController name is already in use, promotion not possible"));
            }

            return result;
        }

        /// <summary>
        /// Removes one BaseEntity mapping from a BusinessEntity, then resets the entity's
        /// composition attribute. It becomes SynchedEntity when the helper still returns any nodes
        /// for the BusinessEntity, and SingleEntity otherwise. Returns false without recording an
        /// error when either lookup returns null. The composition attribute must already exist.
        /// </summary>
        public bool DeleteBusinessEntityBaseEntityMapping(XmlDocument configDoc, string businessEntityName, string baseEntityName)
        {
            bool result = false;

            ConfigurationHelper configHelper = new ConfigurationHelper(configDoc);

            // locate the BusinessEntity
            XmlNode nodBusinessEntity = configHelper.GetBusinessEntityNode(businessEntityName);
            if (nodBusinessEntity != null)
            {
                // locate the BaseEntity
                XmlNode nodBaseEntity = configHelper.GetBusinessEntityBaseEntityNode(nodBusinessEntity, baseEntityName);
                if (nodBaseEntity != null)
                {
                    // delete the BaseEntity mapping from the BusinessEntity
                    nodBaseEntity.ParentNode.RemoveChild(nodBaseEntity);
                    // locate synched base entities bases on composition of remaining map entities and adjust composition accordingly
                    XmlNodeList nodList = configHelper.GetBusinessEntitySynchedBaseEntityNodes(nodBusinessEntity);
                    // Composition is decided after the removal, so the helper sees only the
                    // mappings that remain.
                    if (nodList.Count > 0)
                        nodBusinessEntity.Attributes["composition"].Value = "SynchedEntity";
                    else
                        nodBusinessEntity.Attributes["composition"].Value = "SingleEntity";

                    result = true;
                }
            }

            return result;
        }


        /// <summary>
        /// The whole path is matched in one query, so a wrong BusinessEntity, BaseEntity or
        /// property name all give false without an error. Only the mapping is removed; the
        /// BaseEntity's own Property stays.
        /// </summary>
        public bool DeleteBusinessEntityPropertyMapping(XmlDocument configDoc, string businessEntityName, string baseEntityName, string baseEntityPropertyName)
        {
            // removes a propery from an existing <BusinessEntity>
            bool result = false;

            XmlNode nodBusinessEntityProperty = configDoc.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + businessEntityName + "']/BaseEntity[@name='" + baseEntityName + "']/Property[@baseEntityPropertyName='" + baseEntityPropertyName + "']");
            if (nodBusinessEntityProperty != null)
            {
                // remove the property
                nodBusinessEntityProperty.ParentNode.RemoveChild(nodBusinessEntityProperty);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Removes the first Method of that name under the BusinessEntity's Methods. No error is
        /// recorded when it is not found.
        /// </summary>
        public bool DeleteBusinessEntityMethod(XmlDocument configDoc, string businessEntityName, string methodName)
        {
            bool result = false;

            XmlNode nodMethodElement = configDoc.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + businessEntityName + "']/Methods/Method[@name='" + methodName + "']");
            if (nodMethodElement != null)
            {
                // remove the method
                nodMethodElement.ParentNode.RemoveChild(nodMethodElement);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Adds an empty container element to a BusinessEntity, placed so the containers keep the
        /// order Methods, Rules, ExternalReports, Searches. Each case looks for the nearest
        /// existing neighbour and falls back to appending. Example: adding Rules when Methods is
        /// absent but Searches exists inserts it before Searches. An existing container of the same
        /// name is not checked, so calling twice adds two. An unknown elementName returns false.
        /// The BusinessEntity must exist.
        /// </summary>
        public bool BusinessEntityAddElement(XmlDocument configDoc, string businessEntityName, string elementName)
        {
            bool result = false;

            XmlNode nodBusinessEntity = configDoc.DocumentElement.SelectSingleNode("BusinessEntities/BusinessEntity[@name='" + businessEntityName + "']");

            // All four containers are looked up before any insert, so positions are judged on the
            // element as it was when the call began.
            XmlNode nodMethods = nodBusinessEntity.SelectSingleNode("Methods");
            XmlNode nodBusinessRules = nodBusinessEntity.SelectSingleNode("Rules");
            XmlNode nodExternalReports = nodBusinessEntity.SelectSingleNode("ExternalReports");
            XmlNode nodSearches = nodBusinessEntity.SelectSingleNode("Searches");

            if (elementName == "Methods")
            {
                XmlNode nodNew = configDoc.CreateElement("Methods");
                if (nodBusinessRules != null)
                    nodBusinessEntity.InsertBefore(nodNew, nodBusinessRules);
                else if (nodExternalReports != null)
                    nodBusinessEntity.InsertBefore(nodNew, nodExternalReports);
                else if (nodSearches != null)
                    nodBusinessEntity.InsertBefore(nodNew, nodSearches);
                else
                    nodBusinessEntity.AppendChild(nodNew);
                result = true;
            }

            if (elementName == "Rules")
            {
                XmlNode nodNew = configDoc.CreateElement("Rules");
                if (nodMethods != null)
                    nodBusinessEntity.InsertAfter(nodNew, nodMethods);
                else if (nodExternalReports != null)
                    nodBusinessEntity.InsertBefore(nodNew, nodExternalReports);
                else if (nodSearches != null)
                    nodBusinessEntity.InsertBefore(nodNew, nodSearches);
                else
                    nodBusinessEntity.AppendChild(nodNew);
                result = true;
            }

            if (elementName == "ExternalReports")
            {
                XmlNode nodNew = configDoc.CreateElement("ExternalReports");
                // ExternalReports goes after Rules, or else before Searches. With neither present
                // it is appended, which still places it after any Methods.
                if (nodBusinessRules != null)
                    nodBusinessEntity.InsertAfter(nodNew, nodBusinessRules);
                else if (nodSearches != null)
                    nodBusinessEntity.InsertBefore(nodNew, nodSearches);
                else
                    nodBusinessEntity.AppendChild(nodNew);
                result = true;
            }

            if (elementName == "Searches")
            {
                XmlNode nodNew = configDoc.CreateElement("Searches");
                // Searches is last in the order, so in this branch it is appended.
                nodBusinessEntity.AppendChild(nodNew);
                result = true;
            }

            return result;
        }

        public bool BaseEntityExists(XmlDocument configDoc, string baseEntity)
        {
            // Matches on name only, in any domain.
            return configDoc.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + baseEntity + "']") != null;
        }
        /// <summary>
        /// True with one or more key properties, so unlike ValidateBusinessController it does not
        /// reject multiple keys.
        /// </summary>
        public bool BaseEntityHasPrimaryKey(XmlNode nodBaseEntity)
        {
            // check whether <BaseEntity/> has properties that are primary key segements
            return nodBaseEntity.SelectSingleNode("Properties/Property[@primaryKey='true']") != null;
        }

        /// <summary>
        /// Renames a BaseEntity and every BusinessEntity mapping that names it, stamping the
        /// BaseEntity and each mapping with the same EntityVersion string. The BusinessObject and
        /// the domain data stay as they are. The BaseEntity and each mapping need a version
        /// attribute. A missing source or a new name already taken records an error and returns
        /// false.
        /// </summary>
        public bool RenameBaseEntity(XmlDocument configDoc, string baseEntityName, string newBaseEntityName)
        {
            bool result = false;

            // locate the target <BaseEntity>
            XmlNode nodBaseEntity = configDoc.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + baseEntityName + "']");
            if (nodBaseEntity != null)
            {
                // ensure the new name is not already in use
                XmlNode nodCollisionTest = configDoc.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + newBaseEntityName + "']");
                if (nodCollisionTest != null)
                {
                    errors.Add(new Error("BaseEntity by name [" + newBaseEntityName + "] already exists"));
                }
                else
                {
                    // set new name and version
                    string version = EntityVersion();
                    nodBaseEntity.Attributes["name"].Value = newBaseEntityName;
                    // The version is computed once above, so every updated node gets the same
                    // value even if the clock moves to the next second during the loop.
                    nodBaseEntity.Attributes["version"].Value = version;

                    // locate and update all references to the <BaseEntity>
                    XmlNodeList nodList = configDoc.DocumentElement.SelectNodes("BusinessEntities/BusinessEntity/BaseEntity[@name='" + baseEntityName + "']");
                    foreach (XmlNode nodBaseEntityRef in nodList)
                    {
                        // update <Businesentiy/BaseEntity> entries accordingly
                        nodBaseEntityRef.Attributes["name"].Value = newBaseEntityName;
                        nodBaseEntityRef.Attributes["version"].Value = version;
                    }

                    result = true;
                }
            }
            else
            {
                errors.Add(new Error("BaseEntity [" + baseEntityName + "] not found"));
            }

            return result;
        }



    /// <summary>
    /// Finds the BaseEntity by name and domain together, then its BusinessObject by the
    /// BaseEntity's businessObjectName and the same domain. The BusinessObject is removed only if
    /// found; the BaseEntity is removed in every found case. Mappings in BusinessEntities are left
    /// in place. A missing BaseEntity records an error and returns false.
    /// </summary>
    public bool DeleteBaseEntity(XmlDocument configDoc, string baseEntityName, string baseEntityDomain)
        {
            bool result = false;

            // locate the <BaseEntity>
            XmlNode nodBaseEntity = configDoc.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + baseEntityName + "' and @domain='" + baseEntityDomain + "']");
            if (nodBaseEntity != null)
            {
                // locate the <BusinessObject>
                XmlNode nodBusinessObject = configDoc.DocumentElement.SelectSingleNode("BusinessObjects/BusinessObject[@name='" + nodBaseEntity.Attributes["businessObjectName"].Value + "' and @domain='" + nodBaseEntity.Attributes["domain"].Value + "']");
                if (nodBusinessObject != null)
                {
                    // delete the <BusinessObject>
                    configDoc.DocumentElement.SelectSingleNode("BusinessObjects").RemoveChild(nodBusinessObject);
                }
                // delete the <BaseEntity>
                configDoc.DocumentElement.SelectSingleNode("BaseEntities").RemoveChild(nodBaseEntity);

                result = true;
            }
            else
            {
                errors.Add(new Error("BaseEntity [" + baseEntityName + "] in domain [" + baseEntityDomain + "] not found"));
            }

            return result;
        }

        /// <summary>
        /// Removes the property from the BaseEntity only; BusinessEntity mappings that use it
        /// remain. No error is recorded when it is not found.
        /// </summary>
        public bool DeleteBaseEntityProperty(XmlDocument configDoc, string baseEntityName, string baseEntityPropertyName)
        {
            bool result = false;

            // locate the target <Property> of the <BaseEntity> by name
            XmlNode nodBaseEntityProperty = configDoc.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity[@name='" + baseEntityName + "']/Properties/Property[@baseEntityPropertyName='" + baseEntityPropertyName + "']");
            if (nodBaseEntityProperty != null)
            {
                // remove the <Property>
                nodBaseEntityProperty.ParentNode.RemoveChild(nodBaseEntityProperty);
                result = true;
            }

            return result;
        }

        // LookUp's

        public bool CopyLookUp(XmlDocument configDoc, string lookUpName, string newName)
        {
            // CopyLookUp inserts a deep copy directly after the source, changing only its name.
            // newName is not checked against existing LookUps, and a missing source returns false
            // without an error.
            bool result = false;

            XmlNode nodLookUp = configDoc.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");
            if (nodLookUp != null)
            {
                XmlNode nodLookUpCopy = nodLookUp.CloneNode(true);
                nodLookUpCopy.Attributes["name"].Value = newName;
                nodLookUp.ParentNode.InsertAfter(nodLookUpCopy, nodLookUp);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Removes the first LookUp with that name. False means none was found, and no error is
        /// recorded.
        /// </summary>
        public bool DeleteLookUp(XmlDocument configDoc, string lookUpName)
        {
            // locate the target <LookUp> by name
            XmlNode nodLookUp = configDoc.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']");
            if (nodLookUp != null)
            {
                XmlNode nodOldParent = nodLookUp.ParentNode;
                nodOldParent.RemoveChild(nodLookUp);
                return true;
            }
            else
                return false;
        }

        // CopyActions

        public bool DeleteCopyAction(XmlDocument configDoc, string copyActionName)
        {
            // locate the target <CopyAction> by name
            XmlNode nodCopyAction = configDoc.DocumentElement.SelectSingleNode("CopyActions/CopyAction[@name='" + copyActionName + "']");
            // Same pattern as DeleteLookUp, applied to the first CopyAction with the given name.
            if (nodCopyAction != null)
            {
                XmlNode nodOldParent = nodCopyAction.ParentNode;
                nodOldParent.RemoveChild(nodCopyAction);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Makes sure the named Solution's Domains element holds the seven grouping elements,
        /// creating any that are missing. Each missing one is placed after the previous one in the
        /// list, whether that one existed or was just made, so new elements follow the order
        /// ESERepository, ESCRepository, OleDB, ExactOnline, OData, Panoramio, ESE. Existing ones
        /// are not moved. Example: with only OleDBDomains present, ESERepositoryDomains becomes the
        /// first child, ESCRepositoryDomains follows it, and the last four follow OleDBDomains. The
        /// Solution and its Domains element must exist.
        /// </summary>
        public void CompleteDomains(XmlDocument configDoc, String solutionName)
        {
            // ensure that the domain groupings are present in <Solution>

            XmlNode nodDomains = configDoc.DocumentElement.SelectSingleNode("Solutions/Solution[@name='" + solutionName + "']/Domains");

            // locate <ESERepositoryDomains>
            XmlNode nodESERepositoryDomains = nodDomains.SelectSingleNode("ESERepositoryDomains");
            if (nodESERepositoryDomains == null)
            {
                nodESERepositoryDomains = configDoc.CreateElement("ESERepositoryDomains");
                // With an empty Domains, FirstChild is null and InsertBefore then appends, so the
                // first grouping still lands at the start.
                nodDomains.InsertBefore(nodESERepositoryDomains, nodDomains.FirstChild);
            }

            // locate <ESCRepositoryDomains>
            XmlNode nodESCRepositoryDomains = nodDomains.SelectSingleNode("ESCRepositoryDomains");
            if (nodESCRepositoryDomains == null)
            {
                nodESCRepositoryDomains = configDoc.CreateElement("ESCRepositoryDomains");
                // The reference node exists by this point, because the previous step either found
                // or created it.
                nodDomains.InsertAfter(nodESCRepositoryDomains, nodESERepositoryDomains);
            }

            // locate <OleDBDomains>
            XmlNode nodOleDBDomains = nodDomains.SelectSingleNode("OleDBDomains");
            if (nodOleDBDomains == null)
            {
                nodOleDBDomains = configDoc.CreateElement("OleDBDomains");
                nodDomains.InsertAfter(nodOleDBDomains, nodESCRepositoryDomains);
            }

            // locate <ExactOnlineDomains>
            XmlNode nodExactOnlineDomains = nodDomains.SelectSingleNode("ExactOnlineDomains");
            if (nodExactOnlineDomains == null)
            {
                nodExactOnlineDomains = configDoc.CreateElement("ExactOnlineDomains");
                nodDomains.InsertAfter(nodExactOnlineDomains, nodOleDBDomains);
            }

            // locate <ODataDomains>
            XmlNode nodODataDomains = nodDomains.SelectSingleNode("ODataDomains");
            if (nodODataDomains == null)
            {
                nodODataDomains = configDoc.CreateElement("ODataDomains");
                nodDomains.InsertAfter(nodODataDomains, nodExactOnlineDomains);
            }

            // locate <PanoramioDomains>
            XmlNode nodPanoramioDomains = nodDomains.SelectSingleNode("PanoramioDomains");
            if (nodPanoramioDomains == null)
            {
                nodPanoramioDomains = configDoc.CreateElement("PanoramioDomains");
                nodDomains.InsertAfter(nodPanoramioDomains, nodODataDomains);
            }

            // locate <ESEDomains>
            XmlNode nodESEDomains = nodDomains.SelectSingleNode("ESEDomains");
            if (nodESEDomains == null)
            {
                nodESEDomains = configDoc.CreateElement("ESEDomains");
                nodDomains.InsertAfter(nodESEDomains, nodPanoramioDomains);
            }
        }

        /// <summary>
        /// Compares the OleDB domain block of each BaseEntity by dataTableName and oleDBIdentifier;
        /// both must match.
        /// </summary>
        public bool TableExistsAsBaseEntity(XmlDocument configDoc, string identifier, string tableName)
        {
            // base entity
            bool result = false;

            // locate the <BaseEntity>
            XmlNode nodBaseEntity = configDoc.DocumentElement.SelectSingleNode("BaseEntities/BaseEntity/Domain/OleDB[@dataTableName='" + tableName + "' and @oleDBIdentifier='" + identifier + "']");
            if (nodBaseEntity != null)
                result = true;

            // return result
            return result;
        }

        public bool TableExistsAsLookUp(XmlDocument configDoc, String identifier, String tableName)
        {
            bool result = false;

            // LookUps store the table and identifier under dataSourceName and identifier, not
            // under the BaseEntity attribute names. The element must be named OleDB, so a LookUp
            // made by CreateLookUpFromOleDBTopic with another domain argument is not found here.
            XmlNodeList nodListLookUp = configDoc.DocumentElement.SelectNodes("LookUps/LookUp/Domain/OleDB[@dataSourceName='" + tableName + "' and @identifier='" + identifier + "']");
            if (nodListLookUp != null)
                if (nodListLookUp.Count > 0)
                    result = true;

            return result;
        }

        /// <summary>
        /// Creates a BaseEntity and a BusinessObject for an OleDB table, unless a BaseEntity
        /// already covers that identifier and table; then nothing changes and false is returned
        /// without an error. Both new elements get domain OleDB and a version. The BusinessObject
        /// name and businessObjectName use tableName, while the BaseEntity uses baseEntityName. The
        /// table schema is then read through DomainReader, and a Property is added for each column
        /// the BaseEntity does not already have. connectionString and type go only to the schema
        /// read.
        /// </summary>
        public bool CreateBaseEntityFromOleDBTopic(XmlDocument configDoc, String type, String connectionString, String identifier, String tableName, String baseEntityName)
        {
            bool result = false;

            bool temp = true;

            //check if identifier with tablename does not already exist as base entity
            if (TableExistsAsBaseEntity(configDoc, identifier, tableName))
                temp = false;

            if (temp)
            {

                // create <BaseEntity/> and append to <BaseEntities/>
                XmlNode nodNewBaseEntity = configDoc.CreateElement("BaseEntity");
                XmlAttribute nodNewAttribute1 = configDoc.CreateAttribute("name");
                nodNewAttribute1.Value = baseEntityName;
                nodNewBaseEntity.Attributes.Append(nodNewAttribute1);
                XmlAttribute nodNewAttribute2 = configDoc.CreateAttribute("domain");
                nodNewAttribute2.Value = "OleDB";
                nodNewBaseEntity.Attributes.Append(nodNewAttribute2);
                XmlAttribute nodNewAttribute3 = configDoc.CreateAttribute("businessObjectName");
                nodNewAttribute3.Value = tableName;
                nodNewBaseEntity.Attributes.Append(nodNewAttribute3);
                XmlAttribute nodNewAttribute4 = configDoc.CreateAttribute("version");
                nodNewAttribute4.Value = EntityVersion();
                nodNewBaseEntity.Attributes.Append(nodNewAttribute4);

                XmlNode nodNewBaseEntityDomain = configDoc.CreateElement("Domain");
                nodNewBaseEntity.AppendChild(nodNewBaseEntityDomain);
                XmlNode nodNewBaseEntityDomainOleDB = configDoc.CreateElement("OleDB");
                nodNewBaseEntityDomain.AppendChild(nodNewBaseEntityDomainOleDB);
                XmlAttribute nodNewAttribute5 = configDoc.CreateAttribute("oleDBIdentifier");
                nodNewAttribute5.Value = identifier;
                nodNewBaseEntityDomainOleDB.Attributes.Append(nodNewAttribute5);
                XmlAttribute nodNewAttribute6 = configDoc.CreateAttribute("dataTableName");
                nodNewAttribute6.Value = tableName;
                nodNewBaseEntityDomainOleDB.Attributes.Append(nodNewAttribute6);

                // Appended before the search below, so the search can find this new BaseEntity.
                // Without a match nodBaseEntity stays null and no Property is added.
                configDoc.DocumentElement.SelectSingleNode("BaseEntities").AppendChild(nodNewBaseEntity);

                // create <BusinessObject/> and append to <BusinessObjects/>
                XmlNode nodNewBusinessObject = configDoc.CreateElement("BusinessObject");
                XmlAttribute nodNewAttribute7 = configDoc.CreateAttribute("name");
                nodNewAttribute7.Value = tableName;
                nodNewBusinessObject.Attributes.Append(nodNewAttribute7);
                XmlAttribute nodNewAttribute7a = configDoc.CreateAttribute("version");
                nodNewAttribute7a.Value = EntityVersion();
                nodNewBusinessObject.Attributes.Append(nodNewAttribute7a);
                XmlAttribute nodNewAttribute8 = configDoc.CreateAttribute("domain");
                nodNewAttribute8.Value = "OleDB";
                nodNewBusinessObject.Attributes.Append(nodNewAttribute8);
                XmlNode nodNewBODomain = configDoc.CreateElement("Domain");
                nodNewBusinessObject.AppendChild(nodNewBODomain);
                XmlNode nodNewBODomainOleDB = configDoc.CreateElement("OleDB");
                nodNewBODomain.AppendChild(nodNewBODomainOleDB);
                configDoc.DocumentElement.SelectSingleNode("BusinessObjects").AppendChild(nodNewBusinessObject);

                // locate the <BaseEntity> with matching name and oleDBIdentifier
                XmlNode nodBaseEntity = null;
                // Matched by name here and by identifier in the loop; the table name is not
                // compared.
                XmlNodeList nodListExisitngBaseEntity = configDoc.DocumentElement.SelectNodes("BaseEntities/BaseEntity[@name='" + baseEntityName + "']");

                foreach (XmlNode nodFindbaseEtities in nodListExisitngBaseEntity)
                {
                    // An entity of another domain, or without an oleDBIdentifier, is passed over.
                    // When several entities match, the last match is used.
                    if (nodFindbaseEtities.SelectSingleNode("Domain/OleDB")?.Attributes["oleDBIdentifier"]?.Value == identifier)
                    {
                        nodBaseEntity = nodFindbaseEtities;
                    }

                }

                //if you can find an <BaseEntity> matching a <BaseEntity NameAndDomain <Domain> <OleDB oleDBIdentifier>
                //then scan and add found <Propert> that are nt already present.

                // scan existing topic for columns
                DataTable dtSchema;
                DomainReader domainOleDBEntities = new DomainReader();

                dtSchema = domainOleDBEntities.ReadTopic(connectionString, type, tableName);
                // Each schema row describes one column through ColumnName, DataType, IsKey,
                // IsReadOnly and ColumnSize, all read as text.
                foreach (DataRow row in dtSchema.Rows)
                {
                    string colName = row["ColumnName"].ToString();
                    string colType = row["DataType"].ToString();
                    string primaryKey = row["IsKey"].ToString();
                    string readOnly = row["IsReadOnly"].ToString();
                    string colSize = row["ColumnSize"].ToString();


                    // This braceless if takes the following if, with its whole block, as its body.
                    if (nodBaseEntity != null)

                        if (nodBaseEntity.SelectSingleNode("Properties/Property[@baseEntityPropertyName='" + colName.Replace(" ", "") + "']") == null)
                        {
                            // A new BaseEntity starts without a Properties element, so the first
                            // added column creates it.
                            if (nodBaseEntity.SelectSingleNode("Properties") == null)
                            {
                                // create Parroperty itent container if not present
                                XmlNode nodProps = configDoc.CreateElement("Properties");
                                nodBaseEntity.AppendChild(nodProps);
                            }

                            // create <Property/>  node and add it to <Properties>  
                            XmlNode nodNewProperty = configDoc.CreateElement("Property");

                            // create <Label/> and <Input/> nodes and add them to <Property/> 
                            XmlNode nodNewPropertyLabel = configDoc.CreateElement("Label");
                            XmlNode nodNewPropertyInput = configDoc.CreateElement("Input");
                            nodNewProperty.AppendChild(nodNewPropertyLabel);
                            nodNewProperty.AppendChild(nodNewPropertyInput);


                            XmlAttribute nodNewPropertyAttribute1 = configDoc.CreateAttribute("baseEntityPropertyName");
                            XmlAttribute nodNewPropertyAttribute2 = configDoc.CreateAttribute("dataType");
                            XmlAttribute nodNewPropertyAttribute3 = configDoc.CreateAttribute("primaryKey");
                            XmlAttribute nodNewPropertyAttribute4 = configDoc.CreateAttribute("required");
                            XmlAttribute nodNewPropertyAttribute5 = configDoc.CreateAttribute("readOnly");
                            XmlAttribute nodNewPropertyAttribute6 = configDoc.CreateAttribute("labelText");
                            // The property name and label drop spaces, while dataColumnName below
                            // keeps the raw column name. Example: column 'Order Date' gives
                            // property OrderDate and dataColumnName 'Order Date'. The existence
                            // check above also uses the stripped name.
                            nodNewPropertyAttribute6.Value = colName.Replace(" ", "");
                            nodNewPropertyLabel.Attributes.Append(nodNewPropertyAttribute6);
                            nodNewPropertyAttribute1.Value = colName.Replace(" ", "");
                            nodNewProperty.Attributes.Append(nodNewPropertyAttribute1);
                            // Maps the schema's .NET type name to a dataType. Byte and Boolean
                            // become int treated as a boolean with values 1 and 0. Byte[] becomes
                            // oledbimage, Guid becomes guid, and DateTime becomes datetime or
                            // date. Int16, Int32 and Int64 become int, Double and Single become
                            // float. Anything else, for example System.Decimal or System.String,
                            // becomes string.
                            switch (colType)
                            {
                                // System.Byte has no statements, so it falls through to the
                                // System.Boolean branch.
                                case "System.Byte":

                                case "System.Boolean":

                                    nodNewPropertyAttribute2.Value = "int";
                                    XmlAttribute nodNewPropertyAttribute = configDoc.CreateAttribute("treatAsBoolean");
                                    nodNewPropertyAttribute.Value = "true";
                                    nodNewProperty.Attributes.Append(nodNewPropertyAttribute);
                                    XmlAttribute nodNewPropertyAttributeB = configDoc.CreateAttribute("booleanTrueValue");
                                    nodNewPropertyAttributeB.Value = "1";
                                    nodNewProperty.Attributes.Append(nodNewPropertyAttributeB);
                                    XmlAttribute nodNewPropertyAttributeC = configDoc.CreateAttribute("booleanFalseValue");
                                    nodNewPropertyAttributeC.Value = "0";
                                    nodNewProperty.Attributes.Append(nodNewPropertyAttributeC);
                                    break;
                                case "System.Byte[]":
                                    nodNewPropertyAttribute2.Value = "oledbimage";
                                    break;
                                case "System.Guid":
                                    nodNewPropertyAttribute2.Value = "guid";
                                    break;

                                case "System.DateTime":
                                    // Only columns named created or modified, in any letter case,
                                    // keep the time part; other DateTime columns become date.
                                    if (colName.ToLower() == "created" || colName.ToLower() == "modified")
                                    {
                                        nodNewPropertyAttribute2.Value = "datetime";

                                    }
                                    else
                                    {
                                        nodNewPropertyAttribute2.Value = "date";
                                    }
                                    break;
                                case "System.Int16":
                                case "System.Int32":
                                case "System.Int64":
                                    nodNewPropertyAttribute2.Value = "int";
                                    break;
                                case "System.Double":
                                case "System.Single":
                                    nodNewPropertyAttribute2.Value = "float";
                                    break;

                                default:
                                    nodNewPropertyAttribute2.Value = "string";
                                    break;
                            }

                            nodNewProperty.Attributes.Append(nodNewPropertyAttribute2);
                            // String properties get maxLength on the Input child from ColumnSize,
                            // which must parse as an int. A size of 200 or more also sets
                            // textBoxMultiLine. Example: 255 gives a multi-line box, 50 does not.
                            if (nodNewPropertyAttribute2.Value == "string")
                            {
                                XmlAttribute nodNewPropertyAttribute5b = configDoc.CreateAttribute("maxLength");
                                nodNewPropertyAttribute5b.Value = colSize;
                                nodNewPropertyInput.Attributes.Append(nodNewPropertyAttribute5b);
                                int intSize = int.Parse(colSize);

                                if (intSize >= 200)
                                {
                                    XmlAttribute nodNewPropertyAttribute5c = configDoc.CreateAttribute("textBoxMultiLine");
                                    nodNewPropertyAttribute5c.Value = "true";
                                    nodNewPropertyInput.Attributes.Append(nodNewPropertyAttribute5c);
                                }
                            }
                            // primaryKey is written only for key columns, and readOnly only for
                            // read-only ones. readOnly goes on the Input child, not on the
                            // Property.
                            if (primaryKey.ToLower() == "true")
                            {
                                nodNewPropertyAttribute3.Value = "true";
                                nodNewProperty.Attributes.Append(nodNewPropertyAttribute3);

                            }
                            if (readOnly.ToLower() == "true")
                            {
                                nodNewPropertyAttribute5.Value = "true";
                                nodNewPropertyInput.Attributes.Append(nodNewPropertyAttribute5);
                            }
                            //Domain
                            XmlNode nodNewPropDomain = configDoc.CreateElement("Domain");
                            // The Property's own Domain/OleDB block links it back to the table
                            // column by its unstripped name.
                            XmlNode nodNewPropDomainOleDB = configDoc.CreateElement("OleDB");
                            XmlAttribute nodNewAttribute15 = configDoc.CreateAttribute("dataColumnName");
                            nodNewAttribute15.Value = colName;
                            nodNewPropDomainOleDB.Attributes.Append(nodNewAttribute15);
                            nodNewPropDomain.AppendChild(nodNewPropDomainOleDB);

                            nodNewProperty.AppendChild(nodNewPropDomain);
                            nodBaseEntity.SelectSingleNode("Properties").AppendChild(nodNewProperty);

                        } //else column exists or node was not found
                }


                result = true;
            }


            return result;
        }
        /// <summary>
        /// Adds a LookUp named lookUpName unless one of that name already exists in any domain;
        /// then false is returned without an error. The LookUp's Domain child holds an element
        /// named by the domain argument. That element carries the identifier, the table, the key
        /// column and its type, and the code and description columns with their headers. It also
        /// holds a QueryExtensions/OrderBy/Append entry naming the description column.
        /// </summary>
        public bool CreateLookUpFromOleDBTopic(XmlDocument configDoc, string connectionString, String domain, String identifier, String tableName, String lookUpName, string keyColumn, string keyDataType, string codeColumn, string descriptionColumn)
        {
            bool result = false;
            if (configDoc.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + lookUpName + "']") == null)
            {
                //get Nodelook ups container
                XmlNode nodLookUpsContainer = configDoc.DocumentElement.SelectSingleNode("LookUps");

                XmlNode nodNewLookUp = configDoc.CreateElement("LookUp");
                XmlAttribute nodNewAttribute = configDoc.CreateAttribute("name");
                nodNewAttribute.Value = lookUpName;
                nodNewLookUp.Attributes.Append(nodNewAttribute);
                XmlAttribute nodNewAttribute2 = configDoc.CreateAttribute("domain");
                nodNewAttribute2.Value = domain;
                nodNewLookUp.Attributes.Append(nodNewAttribute2);

                XmlNode nodNewLookUpDomain = configDoc.CreateElement("Domain");
                // The element name comes straight from the domain argument, so the same string
                // names both the LookUp's domain attribute and this element.
                XmlNode nodNewDomainOleDB = configDoc.CreateElement(domain);
                XmlAttribute nodNewAttribute3 = configDoc.CreateAttribute("identifier");
                nodNewAttribute3.Value = identifier;

                nodNewDomainOleDB.Attributes.Append(nodNewAttribute3);
                XmlAttribute nodNewAttribute4 = configDoc.CreateAttribute("dataSourceName");
                nodNewAttribute4.Value = tableName;
                nodNewDomainOleDB.Attributes.Append(nodNewAttribute4);
                XmlAttribute nodNewAttribute5 = configDoc.CreateAttribute("dataKeyColumnName");
                nodNewAttribute5.Value = keyColumn;
                nodNewDomainOleDB.Attributes.Append(nodNewAttribute5);

                XmlAttribute nodNewAttribute6 = configDoc.CreateAttribute("dataKeyDataType");
                nodNewAttribute6.Value = keyDataType;
                nodNewDomainOleDB.Attributes.Append(nodNewAttribute6);
                XmlAttribute nodNewAttribute7 = configDoc.CreateAttribute("displayCodeColumnName");
                nodNewAttribute7.Value = codeColumn;
                nodNewDomainOleDB.Attributes.Append(nodNewAttribute7);
                XmlAttribute nodNewAttribute8 = configDoc.CreateAttribute("dataKeyColumnHeader");
                nodNewAttribute8.Value = codeColumn;
                nodNewDomainOleDB.Attributes.Append(nodNewAttribute8);

                XmlAttribute nodNewAttribute9 = configDoc.CreateAttribute("displayDataColumnName");
                nodNewAttribute9.Value = descriptionColumn;
                nodNewDomainOleDB.Attributes.Append(nodNewAttribute9);
                XmlAttribute nodNewAttribute10 = configDoc.CreateAttribute("displayDataColumnHeader");
                nodNewAttribute10.Value = descriptionColumn;
                nodNewDomainOleDB.Attributes.Append(nodNewAttribute10);


                // QueryExtensions sits inside the domain element, beside its attributes, and names
                // descriptionColumn as its OrderBy field.
                XmlElement nodExtQuery = configDoc.CreateElement("QueryExtensions");
                nodNewDomainOleDB.AppendChild(nodExtQuery);
                XmlElement nodOrderBy = configDoc.CreateElement("OrderBy");
                nodExtQuery.AppendChild(nodOrderBy);
                XmlElement nodAppend = configDoc.CreateElement("Append");
                nodOrderBy.AppendChild(nodAppend);

                XmlAttribute nodNewAttribute12 = configDoc.CreateAttribute("fieldName");
                nodNewAttribute12.Value = descriptionColumn;
                nodAppend.Attributes.Append(nodNewAttribute12);


                nodNewLookUpDomain.AppendChild(nodNewDomainOleDB);
                nodNewLookUp.AppendChild(nodNewLookUpDomain);
                // The finished LookUp becomes the last child of LookUps.
                nodLookUpsContainer.AppendChild(nodNewLookUp);

                result = true;

            }

            return result;
        }

        /// <summary>
        /// Returns true whether or not the BasementCall existed. The BasementCalls container must
        /// exist.
        /// </summary>
        public bool DeleteBasementCall(XmlDocument doc, string basementCall)
        {
            XmlNode nodBasementCalls = doc.DocumentElement.SelectSingleNode("BasementCalls");
            XmlNode nodBasementCall = nodBasementCalls.SelectSingleNode("BasementCall[@name='" + basementCall + "']");
            if (nodBasementCall != null)
                nodBasementCalls.RemoveChild(nodBasementCall);

            return true;
        }

        /// <summary>
        /// Case-insensitive prefix test against four forms: basement:, basementcall:,
        /// businessentity and constant. The last two need no colon, so any text starting with those
        /// words matches, for example 'ConstantValue'.
        /// </summary>
        public bool IsBasementCaller(String basementCaller)
        {
            bool result = false;

            if (basementCaller.ToLower().StartsWith("basement:") || basementCaller.ToLower().StartsWith("basementcall:") || basementCaller.ToLower().StartsWith("businessentity") || basementCaller.ToLower().StartsWith("constant"))
                result = true;
            return result;
        }
        
        /// <summary>
        /// Unlike IsBasementCaller, the prefixes here are case-sensitive. 'Basement:' needs
        /// 'validators' anywhere in the text, in any case. 'BasementCall:' names a BasementCall
        /// whose function attribute must contain 'validators'. Example: 'BasementCall:CheckDates:x'
        /// splits on ':' and looks up CheckDates, while 'BasementCall:' alone gives an empty name
        /// and false.
        /// </summary>
        public bool IsValidatorFunction(XmlDocument configDoc, string basementCaller)
        {
            bool result = false;

            if (basementCaller.StartsWith("Basement:"))
                if (basementCaller.ToLower().Contains("validators"))
                    result = true;
            if (basementCaller.StartsWith("BasementCall:"))
            {
                string[] caller = basementCaller.Split(':');
                string callerValidator = caller[1];
                if (callerValidator.Length > 0)
                {
                    // The segment after the first colon is used as the BasementCall name exactly
                    // as given.
                    XmlNode nodCaller = configDoc.DocumentElement.SelectSingleNode("BasementCalls/BasementCall[@name='" + callerValidator + "']");
                    if (nodCaller != null)
                        if (nodCaller.Attributes["function"] != null)
                            if (nodCaller.Attributes["function"].Value.ToLower().Contains("validators"))
                                result = true;

                }
            }

            return result;
        }


        // **********************************************************************     

        public static String EntityVersion()
        {
            // The result is local time on a 24-hour clock, for example 20240105.213015.
            return DateTime.Now.ToString("yyyyMMdd.HHmmss");

        }

        // **********************************************************************     

        public Errors Errors
        {
            // Returns the field itself, so a reference obtained once keeps showing errors added by
            // later calls.
            get
            {
                return this.errors;
            }
        }

    }

}
