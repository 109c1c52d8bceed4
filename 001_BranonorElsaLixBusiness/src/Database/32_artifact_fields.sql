-- The standard fields of a test run that its execution form shows (ListServiceBase.AddDynamicColumns), typed by
-- Artifact.ArtifactFieldTypeEnum (2 lookup, 9 time interval)
INSERT INTO TST_ARTIFACT_FIELD (ARTIFACT_TYPE_ID, ARTIFACT_FIELD_TYPE_ID, NAME, CAPTION) VALUES
    (5, 2, 'ReleaseId', 'Release'),
    (5, 2, 'BuildId', 'Build'),
    (5, 2, 'TesterId', 'Tester'),
    (5, 2, 'ExecutionStatusId', 'Status'),
    (5, 9, 'EstimatedDuration', 'Est. Duration'),
    (5, 9, 'ActualDuration', 'Act. Duration');
