create table Kinds (RECNUM integer primary key autoincrement, Code int, Name nvarchar(50) default ('חדש'),
    Price float default ((0)), Color nvarchar(20), Since datetime);
insert into Kinds (Code, Name, Price, Color, Since) values (1, 'שולחן', 250.5, 'Brown', '2024-01-15T00:00:00');
insert into Kinds (Code, Name, Price, Color, Since) values (2, 'כיסא', 80, 'Red', '2024-03-01T00:00:00');
