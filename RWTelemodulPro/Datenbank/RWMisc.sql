-- The database "RWMisc" (RWMisc.mdf in the "Einstellungen" folder of the IRW data component IRW20000) in its
-- plainest working form, for the SQL Server stand-in (stubs/SqlServer): the workflow engine's SQL stores
-- (SqlWorkflowStore, SqlKeyValueStore). Types and keys are inferred from the statements and parameters of the
-- stores (a uniqueidentifier id, the XML as nvarchar, the state as smallint; keys of at most 449 characters).
CREATE SCHEMA TORDEREL;

-- The storyboards of the workflows: the DataContract XML of each, and 1 once it is finished.
CREATE TABLE TORDEREL.u_irw_ccs_workflow (
    id uuid PRIMARY KEY,
    xmlData text NOT NULL,
    state smallint NOT NULL DEFAULT 0);

-- The values the activities hand on, as DataContract XML under their keys.
CREATE TABLE TORDEREL.u_irw_ccs_workflow_store (
    "key" varchar(449) PRIMARY KEY,
    "value" text NOT NULL);
