/*
 * The script of the exploratory test execution page (TestCaseExecutionExploratory.aspx). It runs the pending test run
 * through the page's Ajax service, and is the client side of the page's form managers (AjaxFormManager): a form
 * manager's DIV names the project, the artifact, the controls of the form's fields and the page functions that handle
 * its events (loaded, dataSaved, dataFailure).
 */
var pageWizard = {
    serviceUrl: new URL('Services/Ajax/TestExecutionExploratoryService.svc/', document.currentScript.src).href,
    projectId: 0,
    testRunsPendingId: 0,
    run: null,
    step: null,
    stepStart: null,

    /* Calls an operation of the service with its parameters (always a JSON body), then onSuccess with its answer;
       an error goes to onFailure (else to the page's message) with the service's message */
    call: function (operation, parameters, onSuccess, onFailure) {
        var request = new XMLHttpRequest();
        request.open('POST', pageWizard.serviceUrl + operation);
        request.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
        request.onload = function () {
            var answer = null;
            try {
                answer = JSON.parse(request.responseText);
            }
            catch (error) {
                //An answer that is no JSON (e.g. an error page) leaves the status text as the message
            }
            if (request.status == 200) {
                pageWizard.showMessage('');
                if (onSuccess) onSuccess(answer);
            }
            else {
                (onFailure || pageWizard.showMessage)((answer && answer.Message) || request.statusText, true);
            }
        };
        //Every slash escaped, so that the dates ("/Date(ms)/") are read as the service's JSON dates
        request.send(JSON.stringify(parameters).replace(/\//g, '\\/'));
    },

    /* The ids of the pending run (and of its test run), with other parameters */
    ids: function (parameters) {
        parameters.projectId = pageWizard.projectId;
        parameters.testRunsPendingId = pageWizard.testRunsPendingId;
        if (pageWizard.run) parameters.testRunId = pageWizard.run.TestRunId;
        return parameters;
    },

    date: function (date) {
        return '/Date(' + date.getTime() + ')/';
    },

    /* The element of a control of the page (by its id or the end of its client id) */
    control: function (id) {
        return document.getElementById(id) || document.querySelector('[id$="_' + id + '"]');
    },

    showMessage: function (text, isError) {
        var message = document.getElementById('divMessage');
        message.textContent = text;
        message.className = 'MessageBox alert ' + (isError ? 'alert-danger' : 'alert-info');
        message.style.display = text ? '' : 'none';
    },

    /* A field of a data item (its fields are a list of key/value pairs), added if asked for and missing */
    field: function (dataItem, name, add) {
        for (var i = 0; i < dataItem.Fields.length; i++) {
            if (dataItem.Fields[i].Key == name) return dataItem.Fields[i].Value;
        }
        if (!add) return null;
        var field = { FieldName: name };
        dataItem.Fields.push({ Key: name, Value: field });
        return field;
    },

    /* Form manager: raises one of its events, calling the page function that its handlers name for it */
    raise: function (formManager, eventName, argument) {
        var handler = JSON.parse(formManager.getAttribute('data-handlers') || '{}')[eventName];
        if (handler) {
            var path = handler.split('.'), owner = window;
            for (var i = 0; i < path.length - 1; i++) owner = owner[path[i]];
            owner[path[path.length - 1]](argument);
        }
    },

    /* Form manager: loads its artifact (Form_Retrieve) into the controls of its fields, then raises loaded */
    formLoad: function (formManager) {
        var parameters = { projectId: +formManager.getAttribute('data-project-id'), artifactId: +formManager.getAttribute('data-primary-key') };
        pageWizard.call('Form_Retrieve', parameters, function (dataItem) {
            formManager.dataItem = dataItem;
            JSON.parse(formManager.getAttribute('data-controls')).forEach(function (reference) {
                var field = pageWizard.field(dataItem, reference.dataField);
                var value = field && (reference.propertyName == 'intValue' ? field.IntValue : field.TextValue);
                if (reference.direction != 'Out' && value != null) document.getElementById(reference.controlId).value = value;
            });
            pageWizard.raise(formManager, 'loaded', dataItem);
        });
    },

    /* Form manager: its data item (as loaded, else new) with the values of the controls of its fields */
    formDataItem: function (formManager) {
        var key = formManager.getAttribute('data-primary-key');
        var dataItem = { PrimaryKey: key ? +key : -1, Fields: formManager.dataItem ? formManager.dataItem.Fields : [] };
        JSON.parse(formManager.getAttribute('data-controls')).forEach(function (reference) {
            if (reference.direction == 'In') return;
            var control = document.getElementById(reference.controlId);
            var value = control.multiple ? Array.prototype.filter.call(control.options, function (option) { return option.selected && option.value; })
                .map(function (option) { return option.value; }).join(',') : control.value;
            var field = pageWizard.field(dataItem, reference.dataField, true);
            field.IntValue = (reference.propertyName == 'intValue' && value) ? +value : null;
            field.TextValue = (reference.propertyName == 'intValue') ? null : value;
        });
        return dataItem;
    },

    /* Form manager: saves its data item (Form_Save), then raises dataSaved, or dataFailure with the messages */
    formSave: function (formManager) {
        var parameters = { projectId: +formManager.getAttribute('data-project-id'), dataItem: pageWizard.formDataItem(formManager) };
        pageWizard.call('Form_Save', parameters, function (messages) {
            var failures = messages.filter(function (message) { return message.FieldName.charAt(0) != '$'; });
            if (failures.length > 0) {
                pageWizard.raise(formManager, 'dataFailure', failures.map(function (message) { return message.Message; }).join(' '));
            }
            else {
                pageWizard.raise(formManager, 'dataSaved', messages);
            }
        }, function (message) {
            pageWizard.raise(formManager, 'dataFailure', message);
        });
    },

    ajxTestRunFormManager_loaded: function (dataItem) {
        pageWizard.control('txtWizardTitle').textContent = pageWizard.field(dataItem, 'WizardTitle').TextValue;
    },

    /* The release and fields of the run are saved: the run is shown instead of the first page */
    ajxTestRunFormManager_dataSaved: function () {
        document.getElementById('pnlFirstPage').style.display = 'none';
        ['pnlTestRun', 'pnlTestRunSteps', 'pnlTabs'].forEach(function (id) { document.getElementById(id).style.display = ''; });
        pageWizard.load();
    },

    ajxTestRunFormManager_dataFailure: function (message) {
        pageWizard.showMessage(message, true);
    },

    btnSubmitRelease_click: function () {
        pageWizard.formSave(pageWizard.control('ajxTestRunFormManager'));
    },

    /* The text of a step in the list: its description and its result (the text of the button that records it) */
    label: function (step) {
        var button = document.querySelector('button[data-status="' + step.ExecutionStatusId + '"]');
        return (step.Description || '') + (button ? ' - ' + button.textContent : '');
    },

    /* Loads the pending run and shows its test case and steps, with the given step selected (else the first not run) */
    load: function (testRunStepId) {
        pageWizard.call('TestExecution_RetrieveTestRunsPending', pageWizard.ids({}), function (pending) {
            var run = pageWizard.run = pending.TestRuns[0], list = document.getElementById('lstSteps'), selected = null, done = 0;
            run.TestRunSteps.sort(function (a, b) { return a.Position - b.Position; });
            pageWizard.control('txtName').value = run.Name;
            document.getElementById('spnReleaseVersion').textContent = pending.ReleaseVersion || '';
            list.innerHTML = '';
            run.TestRunSteps.forEach(function (step) {
                step.item = document.createElement('li');
                step.item.textContent = pageWizard.label(step);
                step.item.onclick = function () { pageWizard.select(step); };
                list.appendChild(step.item);
                if (step.ExecutionStatusId != 3) done++;
                if (!selected && (testRunStepId ? step.TestRunStepId == testRunStepId : step.ExecutionStatusId == 3)) selected = step;
            });
            document.getElementById('spnProgress').textContent = done + ' / ' + run.TestRunSteps.length;
            pageWizard.select(selected || run.TestRunSteps[0]);
        });
    },

    /* Shows a step's texts to edit and its last result; its time starts */
    select: function (step) {
        if (pageWizard.step && pageWizard.step.item) pageWizard.step.item.style.fontWeight = '';
        pageWizard.step = step;
        pageWizard.stepStart = new Date();
        if (!step) return;
        step.item.style.fontWeight = 'bold';
        document.getElementById('txtStepDescription').value = step.Description || '';
        document.getElementById('txtStepExpectedResult').value = step.ExpectedResult || '';
        document.getElementById('txtStepSampleData').value = step.SampleData || '';
        document.getElementById('txtActualResult').value = step.ActualResult || '';
        document.getElementById('divLastResult').textContent = step.LastActualResult || '';
    },

    /* Saves an edited text: the name of the run (1) or a text of the selected step (3 to 6) */
    field_change: function (fieldToUpdate, control) {
        var step = pageWizard.step;
        pageWizard.call('UpdateTestRunSingleField', pageWizard.ids({ testRunStepId: (fieldToUpdate > 2) ? step.TestRunStepId : null, fieldToUpdate: fieldToUpdate, textField: control.value }), function () {
            if (fieldToUpdate == 3) {
                step.Description = control.value;
                step.item.textContent = pageWizard.label(step);
            }
        });
    },

    /* Records the result of the selected step (or of all of them) with its texts and its time, and the incident of the
       incident form when it has a name; then shows the run at the next step */
    execute: function (operation) {
        var step = pageWizard.step, now = new Date();
        var parameters = pageWizard.ids({
            testRunStepId: step.TestRunStepId,
            actualResult: document.getElementById('txtActualResult').value,
            startDate: pageWizard.date(pageWizard.stepStart),
            endDate: pageWizard.date(now),
            actualDuration: Math.round((now - pageWizard.stepStart) / 1000)
        });
        if (operation != 'PassAllTestRunSteps') {
            parameters.description = document.getElementById('txtStepDescription').value;
            parameters.expectedResult = document.getElementById('txtStepExpectedResult').value;
            parameters.sampleData = document.getElementById('txtStepSampleData').value;
            parameters.incidentDataItem = pageWizard.incident();
        }
        pageWizard.call(operation, parameters, function (answer) {
            if (answer.incidentId) {
                var row = pageWizard.control('pnlTestExecution_Incidents').querySelector('table').insertRow(-1);
                row.insertCell(-1).textContent = answer.incidentId;
                row.insertCell(-1).textContent = parameters.incidentDataItem ? pageWizard.field(parameters.incidentDataItem, 'Name').TextValue : '';
                pageWizard.control('txtIncidentName').value = '';
            }
            pageWizard.load(answer.nextNode ? +answer.nextNode.substring(2) : step.TestRunStepId);
        });
    },

    /* The new incident of the incident form (the fields of its form manager), null while it has no name; the
       service fills its description and detected release */
    incident: function () {
        if (!pageWizard.control('txtIncidentName').value) return null;
        var dataItem = pageWizard.formDataItem(pageWizard.control('ajxIncidentFormManager'));
        pageWizard.field(dataItem, 'Description', true);
        pageWizard.field(dataItem, 'DetectedReleaseId', true);
        return dataItem;
    },

    /* Logs a task from the selected step, described by the step */
    logTask: function () {
        var owner = pageWizard.control('ddlTaskOwner').value;
        var parameters = pageWizard.ids({
            testCaseId: pageWizard.run.TestCaseId,
            testRunStepId: pageWizard.step.TestRunStepId,
            name: pageWizard.control('txtTaskName').value,
            description: document.getElementById('txtStepDescription').value,
            ownerId: owner ? +owner : null
        });
        pageWizard.call('TestExecution_LogTask', parameters, function (taskId) {
            pageWizard.control('txtTaskName').value = '';
            pageWizard.showMessage('TK' + taskId);
        });
    },

    addStep: function () {
        pageWizard.call('CreateNewExploratoryTestRunStep', pageWizard.ids({ testCaseId: pageWizard.run.TestCaseId }), pageWizard.load);
    },

    cloneStep: function () {
        pageWizard.call('CloneExploratoryTestRunStep', pageWizard.ids({
            testCaseId: pageWizard.run.TestCaseId,
            description: document.getElementById('txtStepDescription').value,
            expectedResult: document.getElementById('txtStepExpectedResult').value,
            sampleData: document.getElementById('txtStepSampleData').value
        }), pageWizard.load);
    },

    deleteStep: function () {
        pageWizard.call('DeleteExploratoryTestRunStep', pageWizard.ids({ testRunStepId: pageWizard.step.TestRunStepId }), function () { pageWizard.load(); });
    },

    /* Moves the selected step up (-1) or down (1): the steps take their new positions */
    moveStep: function (offset) {
        var steps = pageWizard.run.TestRunSteps, step = pageWizard.step, index = steps.indexOf(step);
        if (index + offset < 0 || index + offset >= steps.length) return;
        steps.splice(index + offset, 0, steps.splice(index, 1)[0]);
        var positions = steps.map(function (other, i) { return { TestRunStepId: other.TestRunStepId, Position: i + 1 }; });
        pageWizard.call('UpdateTestRunStepPositions', pageWizard.ids({ testRunStepPositions: positions }), function () { pageWizard.load(step.TestRunStepId); });
    },

    /* Leaves the run as it is, back to the tests */
    pbBtnLeave_click: function () {
        pageWizard.control('btnCancel').click();
    },

    /* Offers the two ends of the run (the page's End postbacks) */
    pbBtnFinish_click: function () {
        document.getElementById('pnlEnd').style.display = '';
    }
};

document.addEventListener('DOMContentLoaded', function () {
    var formManager = pageWizard.control('ajxTestRunFormManager');
    pageWizard.projectId = +formManager.getAttribute('data-project-id');
    pageWizard.testRunsPendingId = +formManager.getAttribute('data-primary-key');
    pageWizard.formLoad(formManager);
});
