-- The standard fields of a test run that its execution form shows (ListServiceBase.AddDynamicColumns), typed by
-- Artifact.ArtifactFieldTypeEnum (2 lookup, 9 time interval)
INSERT INTO TST_ARTIFACT_FIELD (ARTIFACT_TYPE_ID, ARTIFACT_FIELD_TYPE_ID, NAME, CAPTION) VALUES
    (5, 2, 'ReleaseId', 'Release'),
    (5, 2, 'BuildId', 'Build'),
    (5, 2, 'TesterId', 'Tester'),
    (5, 2, 'ExecutionStatusId', 'Status'),
    (5, 9, 'EstimatedDuration', 'Est. Duration'),
    (5, 9, 'ActualDuration', 'Act. Duration');

-- The standard fields of a requirement that its list shows (RequirementsService through AddDynamicColumns, and the
-- list page's show/hide-columns dropdown): properties of RequirementView (6 name/description, 2 lookup)
INSERT INTO TST_ARTIFACT_FIELD (ARTIFACT_TYPE_ID, ARTIFACT_FIELD_TYPE_ID, NAME, CAPTION) VALUES
    (1, 6, 'Name', 'Name'),
    (1, 2, 'RequirementStatusId', 'Status'),
    (1, 2, 'ImportanceId', 'Importance'),
    (1, 2, 'OwnerId', 'Owner'),
    (1, 2, 'ReleaseId', 'Release');
